/*
 * Tests the yes/no dialog and the info panel, each built as a registered prefab that the static
 * Show or NewPanel call instantiates. Yes must run the OnYes listeners and then close, No must
 * close without running them, and a click on the info panel removes it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests : HostTest
{
    [Fact]
    public void YesRunsOnYesThenCloses_NoOnlyCloses()
    {
        // The prefab is registered under the name the dialog loads and returns its root; the
        // buttons are wired to the dialog's Yes and No methods by name.
        Host.Prefab("DialogYN", () =>
        {
            var dialog = UI<UI_Dialog_YesNo>("DialogYN");
            dialog.Txt = UI<Text>("Txt", dialog.transform);
            var yes = UI<Button>("Yes", dialog.transform);
            yes.onClick.AddPersistentListener(dialog, "Yes");
            UI<Button>("No", dialog.transform).onClick.AddPersistentListener(dialog, "No");
            return dialog.gameObject;
        });
        // said counts OnYes calls; it must still be 1 after No, proving No skipped the listener.
        int said = 0;
        var first = UI_Dialog_YesNo.Show();
        first.OnYes.AddListener(() => said++);
        Host.Click(first.transform.Find("Yes").gameObject);
        // Closing takes effect only after a frame, so the destroyed check comes after it.
        Host.Frame();
        Assert.Equal(1, said);
        Assert.False(first);

        var second = UI_Dialog_YesNo.Show();
        second.OnYes.AddListener(() => said++);
        Host.Click(second.transform.Find("No").gameObject);
        Host.Frame();
        Assert.Equal(1, said);
        Assert.False(second);
    }

    [Fact]
    public void InfoPanelShowsTextAndGoesOnClick()
    {
        Host.Prefab("PanelInfo", () =>
        {
            var panel = UI<InfoPanel>("PanelInfo");
            panel.Txt = UI<Text>("Txt", panel.transform);
            return panel.gameObject;
        });
        InfoPanel.NewPanel("Saved");
        var shown = Object.FindObjectOfType<InfoPanel>();
        Assert.Equal("Saved", shown.Txt.text);
        Host.Click(shown.gameObject);
        Host.Frame();
        Assert.False(shown);
        // No other InfoPanel may remain after the click, not only the one that was clicked.
        Assert.Null(Object.FindObjectOfType<InfoPanel>());
    }
}
