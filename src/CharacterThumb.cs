/*
 * Each time the object is enabled, shows a character's thumbnail in colour if a stored flag marks
 * it unlocked, or else shows the sketch version.
 */
using UnityEngine;

public class CharacterThumb : MonoBehaviour {
	
	public PlayerType.CharacterType characterType;
	public GameObject thumbColored, thumbSketch;

	void OnEnable(){
	
		// The key is the prefix joined with characterType; a missing entry reads as false, so the
		// sketch shows.
		if (PrefsWriter.GetValueCSPM ("CharacterUnlocked" + characterType, false)) {
			thumbColored.renderer.enabled = true;
			Texture thumbTexture = ResourceLoader.LoadCharacterTexture(characterType,false);
			thumbColored.renderer.material.SetTexture ("_MainTex", thumbTexture);
			thumbSketch.renderer.enabled = false;
		} else {
			thumbColored.renderer.enabled = false;
			thumbSketch.renderer.enabled = true;

			Texture thumbTexture = ResourceLoader.LoadCharacterTexture(characterType,true);
			thumbSketch.renderer.material.SetTexture ("_MainTex", thumbTexture);	
		}
	}
}
