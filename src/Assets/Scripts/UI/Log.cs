/*
 * Shows the last written string on a TextMesh that persists across scene loads; Start must run
 * before any call to write.
 */
using UnityEngine;

public class log : MonoBehaviour {
	private static TextMesh text;
	void Start(){
		DontDestroyOnLoad (this.gameObject);
		text= this.GetComponent<TextMesh>();
	}
	public static void write(string s){
		text.text = s;
	}
	public static void write(object o){
		write (o.ToString ());
	}
}
