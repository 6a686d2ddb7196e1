/*
 * Loads a text resource from Resources/GameData, splits it into sections on '-' characters, and
 * passes each section's lines to the parser whose key equals that section's first line.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FileLoader : MonoBehaviour {
	public delegate void lineParser(string[] lines);
	public static IEnumerator load(string fileName, Dictionary<string, lineParser> parsers){
		// Yields once before reading, so the file is parsed on a later coroutine step rather than
		// during the call that starts it.
		yield return true;
		TextAsset textAsset = Resources.Load("GameData/"+fileName) as TextAsset;
		string[] sections = textAsset.text.Split('-');
		foreach(string section in sections){
			if(section == string.Empty) continue;
			string[] lines = section.Split('\n');
			foreach(string str in parsers.Keys){
				if(str == lines[0]){
					parsers[str].Invoke(lines);
				}
			}
		}
	}
}
