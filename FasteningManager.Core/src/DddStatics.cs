namespace FasteningManager.Core
{
    /// <summary>
    /// Constants for SSDP discovery and for checking a found device's UPnP description XML; the
    /// Verify values are the expected contents of the matching elements.
    /// </summary>
    public static class DddStatics
    {
        //M-SEARCH MX : Max wait time for response device M-SEARCH ST : Device Search Target M-SEARCH MAN : Search Verification Method (Be sure to specify ssdp:discover)
        public const string MsearchServiceType = "urn:lorvolin-com:service:p00PTQualifier:1";
        /// <summary>
        /// Header name sent with discovery or description requests.
        /// </summary>
        public const string AcceptLanguage = "Accept-Language";

        #region XML属性

        public const string DeviceType = "deviceType";
        public const string Manufacturer = "manufacturer";
        /// <summary>
        /// The identifier is spelled as it stands, but its value is the UPnP element name
        /// "friendlyName".
        /// </summary>
        public const string FriendryName = "friendlyName";
        public const string ModelNumber = "modelNumber";
        public const string SerialNumber = "serialNumber";
        public const string ServiceType = "serviceType";
        public const string ServiceId= "serviceId";

        #endregion

        #region XML属性参考值

        public const string VerifyDeviceType = "urn:schemas-upnp-org:device:Basic:1";
        public const string VerifyManufacturer = "Lorvolin";
        /// <summary>
        /// Same string as MsearchServiceType, so a device found by the search target should also
        /// pass this check.
        /// </summary>
        public const string VerifyServiceType = "urn:lorvolin-com:service:p00PTQualifier:1";
        public const string VerifyServiceId = "urn:lorvolin-com:serviceId:p00PTQualifier";

        #endregion

    }
}
