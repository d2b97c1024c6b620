// Stands in for the asset-store Modern UI Pack (Michsky.UI.ModernUIPack.HorizontalSelector): a row of choices
// stepped with previous/next, the chosen one shown on the label Text in English or Chinese.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Michsky.UI.ModernUIPack
{
	public class HorizontalSelector : MonoBehaviour
	{
		public List<string> itemList = new List<string>();   // choices in English
		public List<string> itemListCN = new List<string>(); // the same choices in Chinese
		public int index;
		public Text label;
		private int languageType;

		void Awake()
		{
			if (!label) label = GetComponentInChildren<Text>();
			updateLabel();
		}

		public int getValue() { return index; }
		public void setValue(int input) { index = input; updateLabel(); }
		public void changeLanguage(int input) { languageType = input; updateLabel(); }
		public void PreviousClick() { if (itemList.Count > 0) setValue((index + itemList.Count - 1) % itemList.Count); }
		public void ForwardClick() { if (itemList.Count > 0) setValue((index + 1) % itemList.Count); }

		void updateLabel()
		{
			List<string> items = languageType == 1 && itemListCN.Count > 0 ? itemListCN : itemList;
			if (label && index >= 0 && index < items.Count) label.text = items[index];
		}
	}
}
