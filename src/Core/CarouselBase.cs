using System;

namespace Core
{
	/// <summary>
	/// A page that shows a list of elements on its buttons. The middle button shows the selected
	/// element and the others its neighbours; the list wraps around.
	/// </summary>
	public class CarouselBase : BasePanel
	{
		public CarouselButton[] Buttons;

		protected int SelectedElement = 0;

		protected override void Start()
		{
			base.Start();
			InitializeElementList();
			Select(0);
		}

		protected virtual void InitializeElementList()
		{
		}

		protected virtual int GetElementCount()
		{
			return 0;
		}

		protected virtual void SetButton(int ButtonIndex, int CurrentElement)
		{
		}

		private void Select(int Element)
		{
			int count = GetElementCount();
			if (count == 0)
			{
				return;
			}
			SelectedElement = ((Element % count) + count) % count;
			int center = Buttons.Length / 2;
			for (int i = 0; i < Buttons.Length; i++)
			{
				SetButton(i, (((SelectedElement + i - center) % count) + count) % count);
			}
		}

		private void CarouselButtonClicked(CarouselButton Button)
		{
			int index = Array.IndexOf(Buttons, Button);
			int center = Buttons.Length / 2;
			if (index == center)
			{
				Button.ActivateCenter();
			}
			else if (index >= 0)
			{
				Select(SelectedElement + index - center);
			}
		}
	}
}
