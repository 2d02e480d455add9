/*
 * Base view holding a name plus an optional GameObject and MonoBehaviour for subclasses. Every
 * constructor chains to the two-argument one; the lifecycle methods here have empty bodies.
 */
namespace BraveRix.Fishing3D.View
{
    /*
	 @description 基类视图，所有视图都从它继承，提供视图必要的服务和功能
	 */
    public class Fishing3DView
    {
        public const string NAME = "Fishing3DView";

        protected string m_viewName;

        // 子类一般需要引用视图上的GameObject，使用时必须是此属性
        protected UnityEngine.GameObject m_viewGameObject;

        // 将view与behaviour绑定，用户响应behaviour的消息
        protected UnityEngine.MonoBehaviour m_viewMonoBehaviour;

        public Fishing3DView() : this(NAME)
        {
        }

        public Fishing3DView(string viewName) : this(viewName, null)
        {
        }

        public Fishing3DView(string viewName, UnityEngine.GameObject viewGameObject)
        {
            // A null name falls back to NAME, so the base ViewName never returns null.
            this.m_viewName = viewName ?? NAME;
            this.m_viewGameObject = viewGameObject;
        }

        /*
		@description
		返回ViewName，默认返回Fishing3DView.NAME;
		*/
        public virtual string ViewName
        {
            get { return m_viewName; }
        }

        public UnityEngine.GameObject ViewGameObject
        {
            get { return m_viewGameObject; }
            set { m_viewGameObject = value; }
        }

        public UnityEngine.MonoBehaviour ViewMonoBehaviour
        {
            get { return m_viewMonoBehaviour; }
            set { m_viewMonoBehaviour = value; }
        }

        /// <summary>
        /// Not virtual: a subclass method of the same name hides it, and a call through a
        /// Fishing3DView reference still runs this empty body.
        /// </summary>
        public void InitializeViewComponent()
        {
        }
		
        public void Show()
        {
        }

        public void Hide()
        {
        }
    }
}
