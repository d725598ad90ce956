// Stand-in of the Java platform plugin's location service (com/tencent/game/infiniteracer/LocationService) and of
// java/util/ArrayList, the kind of its lists: a machine with no GPS, no cell and no Wi-Fi. Locating fails (no GPS),
// the position is 0, 0 and the lists are empty, so no CellIDInfo or WifiInfo is ever handed out.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SSGamePlugin
{
    internal sealed class LocationService : IJavaClass
    {
        const string ErrorNotOpenGps = "0";   // WGPlatform.ERROR_NOT_OPEN_GPS

        public object Call(object instance, string method, string signature, object[] args)
        {
            switch (method)
            {
                case "getInstance":
                    return this;
                case "startLocating":
                    UnityMessages.Send(SSGamePluginManager.PlatformObject, "LocationServiceOnFail", ErrorNotOpenGps);
                    return null;
                case "getLongitude":
                case "getLatitude":
                    return 0.0;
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
