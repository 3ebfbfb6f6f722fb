/*
 * Shared training enums. Grade None is -1, so Miss through Perfect index tables from 0.
 */
namespace TrainingCommon {
	public class TrainingDefine {
		public enum Mode {
			None = -1,
			Type1,
			Type2,
			Type3,
			Type4,
			Type5,
			[System.Obsolete("Deprecated. Don't use this.", true)]
			Type6,
		}

		public enum Level {
			Low,
			Middle,
			High,
		}

		public enum Grade {
			None = -1,
			Miss,
			Good,
			Great,
			Excellent,
			Perfect,
		}
	}
}
