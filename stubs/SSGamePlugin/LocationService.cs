// Stand-in of the Java platform plugin's location service (com/tencent/game/infiniteracer/LocationService) and of
// java/util/ArrayList, the kind of its lists: a machine whose GPS finds the position of its setting, with no cell and
// no Wi-Fi. Locating succeeds (GPS data) at the position that the environment's SSGAMEPLUGIN_POSITION names
// ("latitude,longitude" in degrees), else at a default; the cell and Wi-Fi lists are empty, so no CellIDInfo
// or WifiInfo is ever handed out.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SSGamePlugin
{
    internal sealed class LocationService : IJavaClass
    {
        const string HasGpsData = "1";        // WGPlatform.RET_CODE_HAS_GPS_DATA
        const string PositionSetting = "SSGAMEPLUGIN_POSITION";
        const string DefaultPosition = "22.5431,113.9344";   // latitude, longitude found when the setting names none

        public object Call(object instance, string method, string signature, object[] args)
        {
            switch (method)
            {
                case "getInstance":
                    return this;
                case "startLocating":
                    UnityMessages.Send(SSGamePluginManager.PlatformObject, "LocationServiceOnSuccess", HasGpsData);
                    return null;
                case "getLatitude":
                    return Found(0);
                case "getLongitude":
                    return Found(1);
                case "getCellInfoList":
                case "getWifiInfoList":
                    return new List<object>();
            }
            throw new MissingMethodException("LocationService", method);
        }

        public object GetField(object instance, string field, string signature)
        {
            throw new MissingFieldException("LocationService", field);
        }

        // Part 0 (latitude) or 1 (longitude) of the position found.
        static double Found(int part)
        {
            string setting = Environment.GetEnvironmentVariable(PositionSetting);
            if (string.IsNullOrEmpty(setting))
                setting = DefaultPosition;
            return double.Parse(setting.Split(',')[part], CultureInfo.InvariantCulture);
        }
    }

    internal sealed class JavaArrayList : IJavaClass
    {
        public object Call(object instance, string method, string signature, object[] args)
        {
            List<object> list = (List<object>)instance;
            switch (method)
            {
                case "size":
                    return list.Count;
                case "get":
                    return list[(int)args[0]];
            }
            throw new MissingMethodException("java.util.ArrayList", method);
        }

        public object GetField(object instance, string field, string signature)
        {
            throw new MissingFieldException("java.util.ArrayList", field);
        }
    }
}
