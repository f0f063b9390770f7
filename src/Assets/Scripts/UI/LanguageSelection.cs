/*
 * Fills the sibling popup list with the known localization languages and selects the current one,
 * then writes each choice the user makes back to Localization.language.
 */
using UnityEngine;


[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	private UIPopupList mList;
	
	void Start ()
	{
		this.mList = base.GetComponent<UIPopupList>();
		if (Localization.knownLanguages != null)
		{
			this.mList.items.Clear();
			int i = 0;
			while (i < Localization.knownLanguages.Length)
			{
				this.mList.items.Add(Localization.knownLanguages[i]);
				i++;
			}
			this.mList.value = Localization.language;
		}
		EventDelegate.Add(this.mList.onChange, new EventDelegate.Callback(this.OnChange));
	}
	
	private void OnChange ()
	{
		// Reads the popup that raised the change event, not mList directly.
		Localization.language = UIPopupList.current.value;
	}
}
