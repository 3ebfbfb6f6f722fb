/*
 * Requests the user's cup results with no parameters and parses the "cup_results" list into
 * mCupResults. An optional error-dialog callback is passed through to the base.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetUserCupResults : EntryMessageBase
	{
		public List<CupResult>				mCupResults							{ get; private set; }

		public MessageGetUserCupResults(CallbackDelegate callback, CallbackDelegateOnErrorDialog callbackErrorDialog = null) : base(CommandDefine.GET_USER_CUP_RESULTS, callback, callbackErrorDialog)
		{
		}

		protected override bool		SendContent( ref string url, ref IDictionary data)
		{
			url		= ParamURL;
			data	= ParamData;

			return true;
		}

		protected override bool		CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;
			List<object> objs = null;
			if (GetList(data, "cup_results", out objs) == false) return false;
			if (objs != null)
			{
				// A new list is built only when the reply carries one. If one entry cannot be
				// parsed, the method returns false with the list partly filled.
				mCupResults = new List<CupResult>();
				for (int i = 0; i < objs.Count; i++)
				{
					IDictionary dataIn = objs[i] as IDictionary;
					CupResult cupResult;
					if (JsonHelper.FromJson<CupResult>(dataIn, out cupResult) == false) return false;
					mCupResults.Add(cupResult);
				}
			}
			return true;
		}
	}
}
