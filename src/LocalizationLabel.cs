/*
 * Sets a UILabel to its Japanese or English text at Start, based on the language in Config.
 */
using UnityEngine;

public class LocalizationLabel : MonoBehaviour
{
	[SerializeField]
	[Multiline()]
	private string _japaneseText;
	[SerializeField]
	[Multiline()]
	private string _englishText;

	private void Start()
	{
		// Both texts must be set. If either one is empty, a message is logged and the label is
		// left unchanged.
		if (string.IsNullOrEmpty(_japaneseText)) {
			Debug.Log (this.gameObject.name + "に日本語用テキストが登録されていません！");
			return;
		}
		if (string.IsNullOrEmpty(_englishText)) {
			Debug.Log (this.gameObject.name + "に英語用テキストが登録されていません！");
			return;
		}
		var text = _englishText;

		// Any language other than Japanese uses the English text.
		if(Config.GetLanguageType () == LanguageType.Japanese)
		{
			text = _japaneseText;
		}
		GetComponent<UILabel>().text = text;
	}
}
