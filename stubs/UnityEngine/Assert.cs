// Stand-in for Unity's engine: the UnityEngine.Assertions namespace (the code names it in a using; no assertion is called).
namespace UnityEngine.Assertions
{
	public static class Assert { }
}
