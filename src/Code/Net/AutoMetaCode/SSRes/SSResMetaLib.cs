/*
 * Static accessors returning fixed values for this metadata library: version 1, its name, a
 * checksum string and a TDR build string.
 */
using tsf4g_tdr_csharp;
using SSRes;

namespace SSRes
{
    public class MetaLib
    {
        public static int getVersion() { return 1; }
        public static string getName() { return "SSRes"; }
        public static string getMd5Sum() { return "f5946e6050c2879052d487914709e32d"; }
        public static string getTdrVersion() { return "2.6.2, build at 20121220"; }
        public MetaLib(){}
    }
};
