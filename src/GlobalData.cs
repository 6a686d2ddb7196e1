/*
 * Publishes this component's scene references through a static instance and, when enabled, starts
 * loading the GlobalData resource with a parser for its NativeResolution section.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GlobalData : MonoBehaviour {
	public LevelManager levelManager;
	public PlayerTypeHolder playerTypeHolder;
	public PIDManager pidManager;
	public static GlobalData instance {get; private set;}
	
	void OnEnable(){
		instance = this;
		Dictionary<string,FileLoader.lineParser> parsers = new Dictionary<string,FileLoader.lineParser>();
		parsers.Add("NativeResolution",setNativeResolution);
		StartCoroutine(FileLoader.load("GlobalData",parsers));
	}
	
	void OnDisable(){
		// Only clears the static reference if it still points here, so disabling an older copy
		// leaves a newer instance registered.
		if(instance == this){
			instance = null;
		}
	}
	
	public Vector2 nativeResolution{get; private set;}		
	void setNativeResolution(string[] lines){
		// Stays zero until the coroutine runs this parser; the section
		// "NativeResolution\n1024\n768" gives (1024, 768), and non-numeric lines make Convert
		// throw.
		nativeResolution = new Vector2(Convert.ToInt32(lines[1]),Convert.ToInt32(lines[2]));
	}
}
