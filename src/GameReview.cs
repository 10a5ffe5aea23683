/// <summary>
/// Sends the player to the app store through YomobGame.GotoAppStore.
/// </summary>
public class GameReview
{
    public static void GoodGameGuide()
    {
        YomobGame.GotoAppStore();
    }
}
