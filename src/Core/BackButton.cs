using UnityEngine;

namespace Core
{
	/// <summary>
	/// The menu's back button: fades like the title, shows the label key of the page, and when
	/// activated takes MenuRoot one page back on a click.
	/// </summary>
	class BackButton : RootElement
	{
		public UILocalize Label;

		private bool activated = true;

		internal bool Activated
		{
			get
			{
				return activated;
			}
			set
			{
				activated = value;
			}
		}

		internal void SetLocKey(string LocKey)
		{
			if (Label)
			{
				Label.key = LocKey;
				Label.Localize();
			}
		}

		protected override void SpecificOnAppear()
		{
		}

		protected override void SpecificOnDisappear()
		{
		}

		private void OnClick()
		{
			GameObject MenuRootObject = GameObject.Find("MenuRoot");
			if (activated && MenuRootObject != null)
			{
				MenuRootObject.GetComponent<MenuRoot>().GoBack();
			}
		}
	}
}
