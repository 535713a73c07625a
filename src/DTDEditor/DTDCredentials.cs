/*
 * XML-serializable credentials for one platform, written as the attributes platform, key and
 * secret. The parameterless constructor, which XmlSerializer needs, sets the platform to Android.
 */
using System;
using System.Xml.Serialization;

namespace DTDEditor
{
    [Serializable]
    public class DTDCredentials
    {
        [XmlAttribute("platform")]
        public DTDPlatform Platform;

        [XmlAttribute("key")]
        public string Key;

        [XmlAttribute("secret")]
        public string Secret;

        public DTDCredentials()
        {
            Platform = DTDPlatform.Android;
            Key = string.Empty;
            Secret = string.Empty;
        }

        public DTDCredentials(DTDPlatform platform, string key, string secret)
        {
            Platform = platform;
            Key = key;
            Secret = secret;
        }
    }
}
