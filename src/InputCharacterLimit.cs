using UnityEngine;

public class InputCharacterLimit : MonoBehaviour {
	public int defaultMaxChars;
	public string[] languageNames;
	public int[] chars;
	// Use this for initialization
	void Start () 
	{
		Localization local = Localization.instance;
		UIInput	input = GetComponent<UIInput>();
		input.maxChars = defaultMaxChars;
		// languageNames and chars are parallel arrays. The first match wins; with no match,
		// defaultMaxChars stays.
		for(int i = 0; i < languageNames.Length; ++i)
		
		if(languageNames[i].Equals(local.currentLanguage))
		{
			input.maxChars = chars[i];
			break;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
