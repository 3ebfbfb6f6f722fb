using System.Collections.Generic;

namespace PlayerSort {
	/// <summary>
	/// Skill filters: one for each skill logic of the master data; a player matches when one of
	/// his skills has that logic.
	/// </summary>
	public class SortSkills : Filter {
		private static SortSkills s_instance;

		public static SortSkills mInstance {
			get {
				if(s_instance == null) {
					s_instance = new SortSkills();
					s_instance.UpdateFilter();
				}
				return s_instance;
			}
		}

		public static void DestroyManager() {
			s_instance = null;
		}

		protected override List<FilterElement> CreateElements() {
			var list = new List<FilterElement>();
			foreach(var data in SkillLogicIdDataManager.AllData) {
				list.Add( Element( FilterType.Logic, data.id ) );
			}
			return list;
		}

		protected override bool IsMatch( Player player, FilterElement element ) {
			for(var i = 0; i < (int)Player.eSkillIndex.NUM; i++) {
				if(player.mOwnedSkill[ i, (int)Player.OwnedSkillType.SKILL_LOGIC_ID ] == element.ID) {
					return true;
				}
			}
			return false;
		}
	}
}
