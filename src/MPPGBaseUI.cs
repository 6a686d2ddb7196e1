/*
 * Shared title and button-area rectangles for derived menu screens.
 */
using SimpleJSON;
using UnityEngine;

public abstract class MPPGBaseUI : SlickUIBase {
	protected Rect	titleRect 			= new Rect(100,75,520,75);
	protected Rect	buttonSelectionUI	= new Rect(100,110,520,335);
}
