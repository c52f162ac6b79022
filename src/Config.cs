/// <summary>
/// Settings shared by the scenes: the level being played and the PlayerPrefs key of the best score.
/// </summary>
public class Config
{
    public static int LevelGame = 1;

    public const string KEY_SCORE = "SCORE";
}
