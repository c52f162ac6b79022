/*
 * Drives the game end to end through the shared command runner. Each test loads a scene, feeds it
 * commands such as wait, send, aim, press and connect, and then checks on-screen text and colours,
 * saved preferences, the static Config and ScoreManager values, and lines printed to the console.
 * Each test gets its own temporary preferences file from the Play base, so a score or name must be
 * saved before the load that should read it. Waits run just past the moment an effect is expected,
 * such as 3.1 seconds for the first enemy.
 */
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing the game does, from the start screen to the level.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void StartScreenShowsTheBestScoreAndResetsTheLevel()
    {
        // Set to 4 beforehand so the assertion below shows the start screen putting the level back
        // to 1. With nothing saved yet, the best score reads 0.
        Config.LevelGame = 4;
        Run("load StartScreenMobile");
        Assert.Equal("High Score: 0", Text("HighScore").text);
        Assert.Equal(1, Config.LevelGame);
        // Saving 70 and loading again shows the screen reads the best score on every load, not
        // just the first.
        PlayerPrefs.SetInt(Config.KEY_SCORE, 70);
        Run("load StartScreenMobile");
        Assert.Equal("High Score: 70", Text("HighScore").text);
    }

    [Fact]
    public void StartGameShowsLoadingAndLoadsTheLevelOnFirstPressOnly()
    {
        Run("load StartScreenMobile");
        Text dialog = Text("Dialog");
        GameObject start = GameObject.Find("StartClient");
        start.SendMessage("startGame");
        Assert.Equal("Loading...", dialog.text);
        // Clearing the text lets the second press prove it does nothing, since another Loading...
        // would refill it.
        dialog.text = string.Empty;
        start.SendMessage("startGame");
        Assert.Equal(string.Empty, dialog.text);
        // The level is only expected after a short wait, not at the moment of the press.
        Run("wait 0.02");
        Assert.Equal("Level 01", Application.loadedLevelName);
    }

    [Fact]
    public void ShareFromTheStartScreenLogsInFirstThenPostsAndHidesLoading()
    {
        const string story = "story to GOOGLE: Run! And fight with me";
        Run("load StartScreenMobile", "send Dialog showDialogLoading");
        // Two presses before the login has finished post one story.
        GameObject start = GameObject.Find("StartClient");
        start.SendMessage("shareGooglePlus");
        start.SendMessage("shareGooglePlus");
        // After 0.02 seconds the login has not finished, so nothing is posted yet; one second
        // later exactly one story appears.
        Run("wait 0.02");
        Assert.Equal(0, Printed(story));
        Run("wait 1");
        Assert.Equal(1, Printed(story));
        // The loading notice holds its alpha near 3 while shown, so dropping under 2.9 shows that
        // posting hid it.
        Assert.True(Text("Dialog").color.a < 2.9f);
    }

    [Fact]
    public void NoticeMessageShowsLoadingAndFades()
    {
        Run("load StartScreenMobile", "send Dialog showDialogConnectionFail", "wait 1");
        Assert.Equal("Loading...", Text("Dialog").text);
        // One second after the notice appears its alpha is expected between 2.7 and 2.8, so it
        // starts above 1 and fades slowly rather than vanishing.
        Assert.InRange(Text("Dialog").color.a, 2.7f, 2.8f);
    }

    [Fact]
    public void HelpOpensAndGoesBack()
    {
        Run("load StartScreenMobile", "send OpenHelp OpenHelpScene");
        Assert.Equal("SceneHelp", Application.loadedLevelName);
        Run("send OpenHelp OpenBack");
        Assert.Equal("StartScreenMobile", Application.loadedLevelName);
    }

    [Fact]
    public void WebsiteOpensTheGamesPage()
    {
        Run("load StartScreenMobile", "send OpenUrl openWeb");
        // Printed counts occurrences in the captured console output, so this checks the page is
        // opened exactly once.
        Assert.Equal(1, Printed("open url: http://play.milelix.example/"));
    }

    [Fact]
    public void IntroFadesFromOpaqueToClear()
    {
        Run("load StartScreenMobile", "wait 1");
        // Alpha near 0.75 after one second and near 0 after 4.1 seconds fits a straight fade from
        // 1 to 0 over four seconds, a quarter per second.
        Assert.InRange(Get<Image>("IntroImage").color.a, 0.74f, 0.76f);
        Run("wait 3.1");
        foreach (string name in new[] { "IntroImage", "IntroText", "IntroImage1", "IntroText1" })
        {
            Assert.InRange(Get<Graphic>(name).color.a, -0.01f, 0.01f);
        }
    }

    [Fact]
    public void ControllerConnectionResetsTheLevelAndLoadsIt()
    {
        Config.LevelGame = 3;
        Run("load SceneConnect");
        // Loading the controller scene alone resets the level from 3 to 1, and the connect command
        // then brings in the first level.
        Assert.Equal(1, Config.LevelGame);
        Run("connect");
        Assert.Equal("Level 01", Application.loadedLevelName);
    }

    [Fact]
    public void ShareScoreScreenShowsTheSavedScoreLocksASavedNameAndPosts()
    {
        PlayerPrefs.SetInt(Config.KEY_SCORE, 55);
        PlayerPrefs.SetString("USERNAME", "ann");
        Run("load SceneShare");
        // The score shown is the saved 55, and a saved name fills the placeholder and disables the
        // input.
        Assert.Equal("Your Score: 55", Text("YourScore").text);
        Assert.Equal("Your Level: 0", Text("YourLevel").text);
        Assert.Equal("ann", Text("Placeholder").text);
        Assert.False(Get<InputField>("InputName").enabled);
        GameObject.Find("ShareScore").SendMessage("shareGooglePlus");
        GameObject.Find("ShareScore").SendMessage("shareGooglePlus");
        // Two presses within 0.1 seconds still post a single story.
        Run("wait 0.1");
        Assert.Equal(1, Printed("story to GOOGLE: Wanna walk"));
    }

    [Fact]
    public void AimingAtAnEnemyShootsItAndTheKillScores()
    {
        // Waiting 3.1 seconds lets the first enemy spawn. Right after aiming, its health is 80, 20
        // below an untouched enemy's 100, and a second later it is dead and has scored 10.
        Run("load Level 01", "wait 3.1", "aim Enemy(Clone)");
        Assert.Equal(80, Enemies.Single().GetComponent<EnemyHealth>().currentHealth);
        Run("wait 1");
        Assert.Empty(Enemies);
        Assert.Equal("Score: 10", Text("ScoreText").text);
    }

    [Fact]
    public void ANewLevelStartsTheScoreAtZero()
    {
        // A leftover score of 30 must not survive loading the level.
        ScoreManager.score = 30;
        Run("load Level 01", "wait 0.02");
        Assert.Equal("Score: 0", Text("ScoreText").text);
    }

    [Fact]
    public void ChangeWeaponButtonTakesTheShotgunWhichKillsAtOnce()
    {
        Run("load Level 01", "press BtChangeWeapon");
        Assert.Equal("Shotgun: 0", Text("AmmorText").text);
        // getGunOneShot supplies shells, and one aimed shot kills outright, leaving 19.
        Run("send Gun getGunOneShot", "wait 3.1", "aim Enemy(Clone)");
        Assert.Empty(Enemies);
        Assert.Equal("Shotgun: 19", Text("AmmorText").text);
        Assert.Equal(10, ScoreManager.score);
    }

    [Fact]
    public void ThunderChargesThenStrikesTheGroundAndKills()
    {
        // ServerChangeWeaponLeft from the normal gun lands on the thunder gun. After 0.5 seconds
        // of charging, the effect is expected near length scale 1 and volume 0.5. The strike lands
        // before 1.02 seconds, kills, and takes ammo from 3 to 2.
        Run("load Level 01", "send Gun ServerChangeWeaponLeft", "wait 3.1", "aim Enemy(Clone)", "wait 0.5");
        Assert.InRange(Get<ParticleSystemRenderer>("ThunderRender").lengthScale, 0.9f, 1.1f);
        Assert.InRange(Get<AudioSource>("ThunderRender").volume, 0.45f, 0.55f);
        Run("wait 0.52");
        Assert.Empty(Enemies);
        Assert.Equal("Thunder gun: 2", Text("AmmorText").text);
        // The strike sits on the ground at y 0 and is removed within three more seconds.
        Assert.Equal(0, GameObject.Find("Thunder(Clone)").transform.position.y);
        Run("wait 3");
        Assert.Null(GameObject.Find("Thunder(Clone)"));
    }

    [Fact]
    public void LookingAtTheHomeSignCountsThenSavesAndGoesHome()
    {
        // A saved best of 30 and a live score of 40 make the trip home save a new best.
        PlayerPrefs.SetInt(Config.KEY_SCORE, 30);
        Run("load Level 01", "wait 0.02");
        ScoreManager.score = 40;
        Cardboard cardboard = Get<Cardboard>("CardboardMain");
        // One second of looking at the sign shows the count 2 in red.
        Run("aim HomeSign", "wait 1");
        Assert.Equal("2", Text("LevelText").text);
        Assert.Equal(new Color(1, 0, 0, 1), Text("LevelText").color);
        // Looking away for two seconds must cancel the countdown, so the level is still loaded;
        // looking back for 2.1 seconds is then enough to go home.
        Run("aim 0 10 0", "wait 2");
        Assert.Equal("Level 01", Application.loadedLevelName);
        Run("aim HomeSign", "wait 2.1");
        Assert.Equal("High Score: 40", Text("HighScore").text);
        // The Cardboard component fetched in the level is checked after the trip home, with its
        // tap-as-trigger setting off.
        Assert.False(cardboard.TapIsTrigger);
    }

    [Fact]
    public void LevelTextFadesAndShowsAgain()
    {
        Config.LevelGame = 2;
        Run("load Level 01", "wait 1");
        // With level 2 set, one second in the text is at about half alpha. A later notice shows at
        // full alpha, and showLevel restores the level text.
        Assert.Equal("Level: 2", Text("LevelText").text);
        Assert.InRange(Text("LevelText").color.a, 0.45f, 0.55f);
        Run("wait 1", "send LevelText showAmmorEmpty");
        Assert.Equal("Ammo Empty!!!", Text("LevelText").text);
        Assert.InRange(Text("LevelText").color.a, 0.98f, 1f);
        Run("send LevelText showLevel");
        Assert.Equal("Level: 2", Text("LevelText").text);
    }

    [Fact]
    public void DarkAndNormalSwitchTheLightFogAndAmbient()
    {
        // Dark mode turns on the gun light and fog, with black ambient light and a fog density
        // near 0.3. Normal mode turns both off, sets ambient to 0.2 grey and brings density to
        // about 0.
        Run("load Level 01", "send LevelText ChangeEviromentDark", "wait 1");
        Assert.True(Get<Light>("LightGun").enabled);
        Assert.True(RenderSettings.fog);
        Assert.Equal(new Color(0, 0, 0, 1), RenderSettings.ambientLight);
        Assert.InRange(RenderSettings.fogDensity, 0.29f, 0.32f);
        Run("send LevelText ChangeEviromentNormal", "wait 1");
        Assert.False(Get<Light>("LightGun").enabled);
        Assert.False(RenderSettings.fog);
        Assert.Equal(new Color(0.2f, 0.2f, 0.2f, 1), RenderSettings.ambientLight);
        Assert.InRange(RenderSettings.fogDensity, -0.011f, 0.011f);
    }

    [Fact]
    public void EnemiesAppearAtSpawnPointsEverySpawnTime()
    {
        Run("load Level 01", "wait 3.1");
        Transform[] spawnPoints = Get<EnemyManager>("EnemyManager").spawnPoints;
        // The first enemy stands within one unit of some spawn point after 3.1 seconds, and a
        // second has come by 6.1 seconds, three seconds later.
        Assert.Contains(spawnPoints, p => Vector3.Distance(p.position, Enemies.Single().transform.position) < 1);
        Run("wait 3");
        Assert.Equal(2, Enemies.Length);
    }

    [Fact]
    public void EnemiesChaseThePlayerWhereverItMoves()
    {
        // Aiming straight up keeps the gun off the enemy, so it lives to chase.
        Run("load Level 01", "aim 0 10 0", "wait 3.1");
        Transform player = GameObject.Find("Player").transform, enemy = Enemies.Single().transform;
        player.position = new Vector3(3, 0, -4);
        float distance = Vector3.Distance(enemy.position, player.position);
        Run("wait 1");
        // After the player moves to (3, 0, -4), the enemy must close 3.4 to 3.6 units of the gap
        // in one second.
        Assert.InRange(distance - Vector3.Distance(enemy.position, player.position), 3.4f, 3.6f);
    }

    [Fact]
    public void MonsterStrikeHitsThePlayerOnceAndIsGone()
    {
        Run("load Level 01", "wait 1");
        // Within a second the monster strike takes 10 from 100, and its object is gone.
        Assert.Equal(90, Get<PlayerHealth>("Player").currentHealth);
        Assert.Null(GameObject.Find("MonsterStrike"));
    }

    [Fact]
    public void GameOverIsTriggeredAtZeroHealth()
    {
        Run("load Level 01");
        Animator animator = Get<Animator>("HUDCanvas");
        // No trigger is set before the damage, and 100 damage brings health to 0 and sets
        // GameOver.
        Assert.Empty(animator.triggers);
        Run("send Player TakeDamage 100");
        Assert.Contains("GameOver", animator.triggers);
    }

    [Fact]
    public void CameraEasesAfterThePlayerKeepingItsOffset()
    {
        Run("load Level 01");
        Transform camera = GameObject.Find("MainCamera").transform;
        GameObject.Find("Player").transform.position = new Vector3(4, 0, 0);
        Run("wait 0.1");
        // After 0.1 seconds the camera is only part way, with x between 2 and 4. By 3.1 seconds it
        // rests at (5, 0, -22), which less the player's (4, 0, 0) is the kept offset (1, 0, -22).
        Assert.InRange(camera.position.x, 2, 4);
        Run("wait 3");
        Assert.True(Vector3.Distance(camera.position, new Vector3(5, 0, -22)) < 0.01f);
    }
}
