/*
 * Asks the server for the country code of the caller's IP address. It sends only the header data
 * and reads "country_code" from the reply.
 */
using System;
using System.Collections;

namespace Network
{
	public class MessageGetIpCountry : A.ap
	{
		public string mCountryCode { get; private set; }

		public MessageGetIpCountry(A.ap.Callback callback)
		  : base((A.ao)1, callback, null, null, false, default(System.Nullable<int>))
		{
		}

        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetURL(HOST_NAME);
            data = GetHeaderData();
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false;
            string countryCode = null;
            if (!A.ap.GetData(data, (object)"country_code", out countryCode))
                return false;
            // mCountryCode changes only when the read succeeds; a failure keeps the previous
            // value.
            mCountryCode = countryCode;
            return true;
        }
    }
}
