using UnityEngine;

/// <summary>
/// This class manages URL browser calls
/// </summary>
public class URLManager : MonoBehaviour
{
	public delegate void blankVoid();

	/// <summary>
	/// Translates to a URL the give string
	/// for use with WWW.EscapeURL() which does not escape spaces for html compatibility
	/// </summary>
	/// <returns>The to URL.</returns>
	/// <param name="originalString">Original string.</param>
	public static string translateToURL(string originalString)
	{
		// EscapeURL encodes spaces as "+", so these are turned into "%20". A literal plus is
		// already escaped as %2B and is not affected.
		return WWW.EscapeURL(originalString).Replace("+", "%20");
	}

	public static string getFBShareURL(string title, string summary, string textureName)
	{
		string myURL = @"http://www.facebook.com/sharer.php?s=100&p[title]=" + translateToURL(title) +
			"&p[url]=" + translateToURL("http://static.gameportal.example/swingstriker") +
			"&p[summary]=" + translateToURL(summary) +
			"&p[images][0]=" + translateToURL("http://static.gameportal.example/games/achievements/SwingStriker/" + textureName) +
			"&user_message_prompt=" + translateToURL("Share with friends") +
			"&api_key=" + translateToURL("YOUR_FACEBOOK_APP_ID");

		return myURL;
	}
	
	public static string getFileName(Object obj, string extention)
	{
		//return the name the obj has ignoring spaces on the outside
		return obj.name.Trim() + extention;
	}

	/// <summary>
	/// This returns the bound action method. Calling it opens the share page and then runs
	/// myActions in order.
	/// </summary>
	public static ButtonTextActionPair.blankVoid fbShareAction(string myTitle, string mySummary, string myTextureName, params blankVoid[] myActions)
	{
		return new FBShareAction(myTitle, mySummary, myTextureName, myActions).action;
	}
}

//hold the data for use
class FBShareAction
{
	string title;
	string summary;
	string textureName;
	URLManager.blankVoid[] actions;

	internal FBShareAction(string myTitle, string mySummary, string myTextureName, params URLManager.blankVoid[] myActions)
	{
		title = myTitle;
		summary = mySummary;
		textureName = myTextureName;
		actions = myActions;
	}

	internal void action()
	{
		Application.OpenURL(URLManager.getFBShareURL(title, summary, textureName));
		
		// The follow-up actions run after OpenURL, for example returning to the shell once the
		// share page has opened.
		if(actions != null)
		{
			foreach(URLManager.blankVoid action in actions)
			{
				action();
			}
		}
	}
}
