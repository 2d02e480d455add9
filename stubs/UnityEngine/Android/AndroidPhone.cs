// Stand-in for the Android phone: its device facts and state, as settings the host and tests can change.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class AndroidPhone
    {
        public class Account { public string UnionId, Nickname, HeadImgUrl; public int Sex; }

        public static int VersionCode;
        public static string VersionName;
        // Security checks (each answers the activity method "Check" + name).
        public static bool IsRoot, IsRunningInEmulator, IsRunningInVirtualApk, IsXposedExist, XposedExistAndDisableIt, IsBeingTracedByJava, LightSensorManager;
        public static string DownloadFolder;   // null: <persistentDataPath>/Download
        public static string DeviceID, SystemVersion, SystemModel, DeviceBrand, Clipboard;
        public static bool StatusBarEnabled;
        public static int StatusBarAlpha;
        public static List<string> InstalledPackages;
        public static bool LocationEnabled;
        public static string Longitude, Latitude, City, Address;
        public static Account SignedInAccount; // null: nobody signed in
        public static string MarketAward, NextScanCode;
        public static bool AdLoadAccepted, AdLoadFills, AdShowAccepted, AdWatched;
        public static List<string> Calls;      // method names of the calls that reached the phone, in order

        static AndroidPhone() { Reset(); }

        public static void Reset()
        {
            VersionCode = 100; VersionName = "1.0.0";
            IsRoot = IsRunningInEmulator = IsRunningInVirtualApk = IsXposedExist = XposedExistAndDisableIt = IsBeingTracedByJava = LightSensorManager = false;
            DownloadFolder = null;
            DeviceID = "0123456789abcdef"; SystemVersion = "10"; SystemModel = "Phone"; DeviceBrand = "Android"; Clipboard = "";
            StatusBarEnabled = true; StatusBarAlpha = 0;
            InstalledPackages = new List<string>();
            LocationEnabled = true; Longitude = "116.397"; Latitude = "39.908"; City = "Beijing"; Address = "1 Chang'an Ave";
            SignedInAccount = null;
            MarketAward = "award=100"; NextScanCode = "CP1001";
            AdLoadAccepted = AdLoadFills = AdShowAccepted = AdWatched = true;
            Calls = new List<string>();
        }
    }
}
