/*
 * Shows an added item's icon, plus its name and count through the MSG_COMMON_T_ITEMNAME_NUM
 * format; Init clears first, so a null item leaves the panel blank.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scout
{
	public class AdditionItem : ScoutBase
	{
		public RawImage eIconItem;

		public Text eTextName;

		public override void SetActive(bool active)
		{
			base.SetActive(active);
			if (!active)
			{
				this.clear();
			}
		}

		public void Init(ref ItemData item_data, int count)
		{
			this.clear();
			if (item_data != null)
			{
				this.eTextName.text = string.Format(TextDataManager.Change("MSG_COMMON_T_ITEMNAME_NUM"), new object[]
				{
					item_data.name,
					count.ToString()
				});
				this.eIconItem.texture = item_data.LoadIcon();
				// The icon is disabled when LoadIcon returns no texture.
				this.eIconItem.enabled = (this.eIconItem.texture != null);
			}
		}

		private void clear()
		{
			if (this.eIconItem != null)
			{
				this.eIconItem.texture = null;
			}
			if (this.eTextName != null)
			{
				this.eTextName.text = string.Empty;
			}
		}
	}
}
