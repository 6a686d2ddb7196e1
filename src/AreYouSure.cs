/*
 * Shows a modal prompt with a title, a description and a row of buttons, each paired by index with
 * a callback. callIn wraps its arguments in AreYouSureData and parks it in toBeData. If the dialog
 * is off, the data is shown at once. Otherwise the dialog hides and waits for the off state before
 * moving toBeData into currentData, which is all drawSlickUI reads.
 */
using UnityEngine;

public class AreYouSure : SlickUIBase
{
    public delegate void areYouSureButtonActions();       

    public GUIStyle titleStyle;
    public GUIStyle descriptionStyle;
    public GUIStyle labelStyle;

    private AreYouSureData currentData;
    private AreYouSureData toBeData;

    /// <summary>
    /// The three areas stack vertically at x 312, each 400 wide: the title spans y 150 to 190, the
    /// description 190 to 350, and the buttons 350 to 410.
    /// </summary>
    Rect titleRect = new Rect( 216 + 96, 150, 400, 40);
    Rect descriptionRect = new Rect( 216 + 96, 190, 400,160);
    Rect buttonsRect = new Rect( 216 + 96, 350, 400, 60);

    protected override bool initialVisibility
    { get { return false; } }
    protected override void drawSlickUI()
    {
        // Data built from label and action arrays of different lengths leaves both arrays null, so
        // such a prompt draws nothing.
        if (currentData.buttonLables == null || currentData.buttonActions == null) { return; }

		GUI.Box( Rect.MinMaxRect( titleRect.xMin, titleRect.yMin, buttonsRect.xMax, buttonsRect.yMax ),string.Empty);
        GUI.Box(titleRect, currentData.title, titleStyle);
        GUI.Box(descriptionRect, currentData.description, descriptionStyle);

        int index = 0;
        foreach (Rect rect in UIUtilities.getRectDivisions(buttonsRect, currentData.buttonLables.Length, 1))
        {
            // Each button has empty text and its label is drawn over it afterward. Clicks count
            // only in the on state, and the dialog hides before its action runs. The break ends
            // the loop, so no later labels are drawn that frame.
            if (GUI.Button(rect, string.Empty) 
                && currentState == SlickUIState.on)
            {
                visible = false;
                if( currentData.buttonActions[index] != null )
                {
                currentData.buttonActions[index]();
                }
                break;
            }
            GUI.Label(rect, currentData.buttonLables[index], labelStyle);
            index++;
        }
    }
    public void callIn(string MYtitle, string MYdescription, areYouSureButtonActions yesAction, areYouSureButtonActions noAction)
    {
        callIn(MYtitle, MYdescription, new string[] { "Yes", "No" }, new areYouSureButtonActions[] { yesAction, noAction });
    }
    public void callIn(string MYtitle, string MYdescription, string[] MYbuttonLables, areYouSureButtonActions[] MYactions)
    {
        privateCallIn(new AreYouSureData(MYtitle, MYdescription, MYbuttonLables, MYactions));
    }
    private void privateCallIn(AreYouSureData MYcurrentData)
    {
        toBeData = MYcurrentData;
        if (currentState == SlickUIState.off )
        {
            handleStateChange();
        }
        else
        {
			// The one-argument handler ignores every state but off, so the swap waits until the
			// current dialog has fully hidden.
			stateChange += handleStateChange;
			this.visible = false;
        }
    }


    private void handleStateChange(SlickUIState slickUIState)
    {
        if (slickUIState == SlickUIState.off )
        {
            handleStateChange();
        }
    }

    private void handleStateChange()
    {
        // Removing the handler makes the subscription one-shot; on the direct path from
        // privateCallIn it was never added, so the removal does nothing.
        stateChange -= handleStateChange;
        currentData = toBeData;
        visible = true;
    }


    public override bool locationWithinUI(Vector2 position)
    {
        return true;
    }
}
internal class AreYouSureData : Object
{
    internal AreYouSureData(string MYtitle, string MYdescription, string[] MYbuttonLables, AreYouSure.areYouSureButtonActions[] MYactions)
    {
        // On a length mismatch the constructor logs and returns with all four properties left
        // null.
        if (MYbuttonLables.Length != MYactions.Length) { Debug.Log("Are you sure menu button labels and button actions are not synched"); return; }

        this.title = MYtitle;
        this.description = MYdescription;
        this.buttonLables = MYbuttonLables;
        this.buttonActions = MYactions;
    }
    internal string title { get; private set; }
    internal string description { get; private set; }
    internal string[] buttonLables { get; private set; }
    internal AreYouSure.areYouSureButtonActions[] buttonActions { get; private set; }
}
