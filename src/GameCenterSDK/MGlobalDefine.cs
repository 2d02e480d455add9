/*
 * Gives the whole program one shared MGlobalData through a static instance that is created
 * eagerly, and turns the Ad_Agency text into a numeric ad type.
 */
namespace GameCenterSDK
{
    using UnityEngine;

    public class MGlobalDefine
    {
        public const string BRAVERIX_LOCALFILE = "mcBusiness";

        private MGlobalData _mgamedata = new MGlobalData();

        private static readonly MGlobalDefine msingle = new MGlobalDefine();
        protected MGlobalDefine()
        {

        }

        public static MGlobalDefine getInstance()
        {
            return msingle;
        }
        
        public MGlobalData MGameData
        {
            get { return _mgamedata; }
            set { _mgamedata = value; }
        }

        /// <summary>
        /// Splits Ad_Agency on '|' into at most two non-empty parts, trims them, and compares each
        /// part through MUtils.IfEquals. A single AdMob part gives 1 and a single TouTiao part
        /// gives 2. Two parts give 3 only for AdMob followed by TouTiao, so 'TouTiao|AdMob' gives
        /// 0. Because the split stops at two parts, 'AdMob|TouTiao|X' leaves 'TouTiao|X' as the
        /// second part and also gives 0. Empty text gives 0.
        /// </summary>
        public static int CheckAdsType()
        {
            int adsType = 0;
            if (string.IsNullOrEmpty(getInstance().MGameData.Ad_Agency)) return adsType;

            char[] cSplit = new char[] { '|' };
            string[] arrStr = getInstance().MGameData.Ad_Agency.Split(cSplit, 2, System.StringSplitOptions.RemoveEmptyEntries);
            if (arrStr.Length == 1)
            {
                if (MUtils.IfEquals(arrStr[0].Trim(),"AdMob"))
                {
                    adsType = 1; 
                }
                else if (MUtils.IfEquals(arrStr[0].Trim(),"TouTiao"))
                {
                    adsType = 2;
                }
            }
            else if (arrStr.Length == 2)
            {
                if (MUtils.IfEquals(arrStr[0].Trim(),"AdMob") && MUtils.IfEquals(arrStr[1].Trim(),"TouTiao"))
                {
                    adsType = 3;
                }
            }

            return adsType;
        }
    }
}
