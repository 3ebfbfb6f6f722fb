/*
 * Reads the user's cup helper setting, which is a manual-mode value, five helper user ids and the
 * list of helper entries. While parsing helpers, it compares each helper's language with the
 * current user's and clears footballer name overrides when they differ. Parsing the reply
 * therefore needs GameStateManager.mUserData to already hold the current user.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetUserCupHelperSetting : EntryMessageBase
	{
		//set
		public int		mManualMode										= 0;
		/// <summary>
		/// These ids start at 0 and are overwritten in order from 1 to 5. If one key is missing,
		/// parsing stops and the later ids keep their earlier values.
		/// </summary>
		public int		mCupHelperUserId1								= 0;
		public int		mCupHelperUserId2								= 0;
		public int		mCupHelperUserId3								= 0;
		public int		mCupHelperUserId4								= 0;
		public int		mCupHelperUserId5								= 0;

		//get
		public List<CupHelper>		mHelpers		= null;

		public MessageGetUserCupHelperSetting(CallbackDelegate callback) :
			base(CommandDefine.GET_USER_CUP_HELPER_SETTING, callback)
		{
		}

		protected override bool		SendContent(ref string url, ref IDictionary data)
		{
			url		= ParamURL;
			data	= ParamData;

			return true;
		}

		protected override bool		CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;

			if (GetData(data, "manual_mode", out mManualMode) == false) return false;

			if (GetData(data, "cup_helper_user_id_1", out mCupHelperUserId1) == false) return false;
			if (GetData(data, "cup_helper_user_id_2", out mCupHelperUserId2) == false) return false;
			if (GetData(data, "cup_helper_user_id_3", out mCupHelperUserId3) == false) return false;
			if (GetData(data, "cup_helper_user_id_4", out mCupHelperUserId4) == false) return false;
			if (GetData(data, "cup_helper_user_id_5", out mCupHelperUserId5) == false) return false;

			List<object> objs = null;
			if (GetList(data, "helpers", out objs) == false) return false;
			if (objs != null)
			{
				mHelpers = new List<CupHelper>();
				for (int i = 0; i < objs.Count; i++)
				{
					IDictionary dataIn = objs[i] as IDictionary;
					CupHelper cupHelper;
					if (JsonHelper.FromJson<CupHelper>(dataIn, out cupHelper) == false) return false;
					//クラブ言語が違っていたら名前表記をカツカツにならないように気を利かせてやる

					if ( null != cupHelper )
					{
						// A helper is changed only when its other user's language_id differs from
						// the current user's. In that case the name override is set to null on the
						// helper footballer and on the user footballer, wherever those objects
						// exist.
						if ( null != cupHelper.other_user )
						{
							if ( cupHelper.other_user.language_id != GameStateManager.mUserData.mValue.language_id )
							{
								if ( null != cupHelper.other_user.helper_user_footballer )
								{
									cupHelper.other_user.helper_user_footballer.other_user_footballer_name = null;
								}
								
								if ( null != cupHelper.user_footballer )
								{
									cupHelper.user_footballer.other_user_footballer_name = null;
								}
							}
						}
					}

					// Helpers are added whether or not their names were cleared. One entry that
					// fails to parse returns false, leaving the list partly filled.
					mHelpers.Add(cupHelper);
				}
			}

			return true;
		}

		/// <summary>
		/// Serializable shape that holds the same six values under the same key names that
		/// CallbackNetworkContent reads.
		/// </summary>
		[JsonSerializable]
		public class CupHelperSettingData {
			public int manual_mode;
			public int cup_helper_user_id_1;
			public int cup_helper_user_id_2;
			public int cup_helper_user_id_3;
			public int cup_helper_user_id_4;
			public int cup_helper_user_id_5;
		}
	}
}
