/*
 * Purchase screen; its close button simply hides the view.
 */
using Dalmevan.LevelViews;

public class IAPView : View<IAPView> {
    public void OnClose() {
        Hide();
    }
}
