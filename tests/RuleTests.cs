/*
 * Checks the edge cases beneath the end-to-end tests: weapon order and wrapping, ammo running out,
 * thunder charging and layer filtering, the monster strike's target rule, keeping the best score,
 * sharing while logged in, the loading notice's hold and fade, blank saved names, and the
 * controller screen while disconnected. Some tests build extra objects in code, such as targets,
 * crates and a second Player-tagged object, to isolate one rule at a time.
 */
using System.Linq;
using CompleteProject;
using Soomla.Profile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void WeaponsWrapBothWaysEachWithItsDelayModelAndAmmo()
    {
        // upSpeed and thunder load the machine gun with 500 and the thunder gun with 4. Four right
        // presses from the normal gun pass shotgun, machine gun and thunder and return to normal,
        // and one left press wraps back to thunder.
        Run("load Level 01", "send Gun upSpeed", "send Gun thunder");
        var guns = new[] { ("Shotgun: 0", 0.3f, "GunSpecialMesh"), ("Machine gun: 500", 0.01f, "GunUpSpeedMesh"), ("Thunder gun: 4", 0.01f, "GunThunder"), ("Normal gun: ***", 0.1f, "GunNormal") };
        foreach (var gun in guns)
        {
            Run("send Gun ServerChangeWeaponRight");
            AssertGun(gun);
        }
        Run("send Gun ServerChangeWeaponLeft");
        AssertGun(guns[2]);
    }

    static void AssertGun((string ammo, float delay, string model) gun)
    {
        Assert.Equal(gun.ammo, Text("AmmorText").text);
        Assert.Equal(gun.delay, Get<PlayerShooting>("Gun").timeBetweenBullets);
        // Exactly one gun model besides the Gun object itself may have its renderer on, and the
        // thunder effect object exists only while the thunder gun is held.
        var shown = Engine.objects.Where(o => o.name.StartsWith("Gun") && o.name != "Gun" && o.GetComponent<Renderer>().enabled);
        Assert.Equal(gun.model, shown.Single().name);
        Assert.Equal(gun.model == "GunThunder", GameObject.Find("ThunderRender") != null);
    }

    [Fact]
    public void EachCountedGunRunsOutWithoutFiringWhileTheNormalGunNeverDoes()
    {
        // A target that takes no damage, high enough that no thunder strike on the ground reaches it.
        Run("load Level 01");
        // The target sits on the Shootable layer so aiming hits it, with the default collider
        // radius of 0.5.
        var target = new GameObject("Target") { layer = LayerMask.NameToLayer("Shootable") };
        target.AddComponent<Collider>();
        target.transform.position = new Vector3(0, 3, 10);
        Run("aim Target", "wait 1");
        // A second of firing the normal gun never shows the empty notice.
        Assert.Equal("Level: 1", Text("LevelText").text);
        AudioSource shot = Get<AudioSource>("Gun");
        foreach (string ammo in new[] { "Shotgun: 0", "Machine gun: 0" })
        {
            // Clearing the sound flag first means any shot in the next 0.4 seconds would set it
            // again.
            shot.isPlaying = false;
            Run("send Gun ServerChangeWeaponRight", "send LevelText showLevel", "wait 0.4");
            Assert.Equal(ammo, Text("AmmorText").text);
            Assert.Equal("Ammo Empty!!!", Text("LevelText").text);
            Assert.False(shot.isPlaying);
        }
        // The thunder gun is chosen while aiming up, so charging starts only once the target is
        // aimed at. 3.2 seconds spend its 3 charges without the notice, and 3.1 more show the
        // notice with no strike left.
        Run("aim 0 10 0", "send Gun ServerChangeWeaponRight", "send LevelText showLevel", "aim Target", "wait 3.2");
        Assert.Equal("Thunder gun: 0", Text("AmmorText").text);
        Assert.Equal("Level: 1", Text("LevelText").text);
        Run("wait 3.1");
        Assert.Equal("Thunder gun: 0", Text("AmmorText").text);
        Assert.Equal("Ammo Empty!!!", Text("LevelText").text);
        Assert.Null(GameObject.Find("Thunder(Clone)"));
    }

    [Fact]
    public void TheBestScoreIsOnlyReplacedByAHigherOne()
    {
        PlayerPrefs.SetInt(Config.KEY_SCORE, 50);
        // A saved best of 50 stays when the level ends with 40.
        Run("load Level 01", "wait 0.02");
        ScoreManager.score = 40;
        Run("aim HomeSign", "wait 2.1");
        Assert.Equal("High Score: 50", Text("HighScore").text);
    }

    [Fact]
    public void NoEnemySpawnsOnceThePlayerHasNoHealth()
    {
        // Health reaches 0 before the first spawn at about 3 seconds, so no enemy comes.
        Run("load Level 01", "send Player TakeDamage 100", "wait 3.1");
        Assert.Empty(Enemies);
    }

    [Fact]
    public void ThunderChargedUnderOneSecondOrBrokenOffDoesNotFire()
    {
        // Two charges of 0.8 seconds, broken by aiming up, each fall short of a second, so the
        // enemy keeps 100 health and all 3 shots stay.
        Run("load Level 01", "send Gun ServerChangeWeaponLeft", "wait 3.1", "aim Enemy(Clone)", "wait 0.8", "aim 0 10 0", "aim Enemy(Clone)", "wait 0.8");
        Assert.Equal(100, Enemies.Single().GetComponent<EnemyHealth>().currentHealth);
        Assert.Equal("Thunder gun: 3", Text("AmmorText").text);
    }

    [Fact]
    public void ThunderStrikeLeavesObjectsOffItsLayersAlone()
    {
        Run("load Level 01");
        // The crate has a collider and health but stays on the default layer, unlike the enemy
        // half a unit away.
        var crate = new GameObject("Crate");
        crate.AddComponent<Collider>();
        EnemyHealth crateHealth = crate.AddComponent<EnemyHealth>();
        crate.transform.position = new Vector3(0, 0, 10);
        Object.Instantiate(Get<EnemyManager>("EnemyManager").enemy, new Vector3(0.5f, 0, 10), Quaternion.identity);
        // A strike placed at the crate kills the enemy within 0.02 seconds and leaves the crate at
        // 100.
        Object.Instantiate(Get<PlayerShooting>("Gun").prefabThunder, new Vector3(0, 0, 10), Quaternion.identity);
        Run("wait 0.02");
        Assert.Empty(Enemies);
        Assert.Equal(100, crateHealth.currentHealth);
    }

    [Fact]
    public void MonsterStrikeHitsOnlyThePlayerTagAndOnce()
    {
        Run("load Level 01");
        // An untagged crate and a second Player-tagged object are added. After 0.4 seconds no
        // strike has landed, and by one second the player has lost exactly 10, one hit.
        var crate = new GameObject("Crate");
        crate.AddComponent<Collider>();
        crate.transform.position = new Vector3(5, 0, 5);
        new GameObject("Twin") { tag = "Player" }.AddComponent<Collider>();
        Run("wait 0.4");
        Assert.Equal(100, Get<PlayerHealth>("Player").currentHealth);
        Run("wait 0.6");
        Assert.Equal(90, Get<PlayerHealth>("Player").currentHealth);
    }

    [Fact]
    public void ALoggedInSharePostsAtOnceAndHidesLoading()
    {
        // Already logged in, the share posts at once without waiting, and the same holds on the
        // share screen.
        SoomlaProfile.loggedIn.Add(Provider.GOOGLE);
        Run("load StartScreenMobile", "send Dialog showDialogLoading", "send StartClient shareGooglePlus");
        Assert.Equal(1, Printed("story to GOOGLE: Run! And fight with me"));
        Run("wait 1");
        Assert.True(Text("Dialog").color.a < 2.9f);
        Run("load SceneShare", "send ShareScore shareGooglePlus");
        Assert.Equal(1, Printed("story to GOOGLE: Wanna walk"));
    }

    [Fact]
    public void LoadingHoldsTheNoticeUntilItIsHidden()
    {
        // While loading is shown the alpha stays above 2.99 for a full second; once hidden, it
        // fades below 2.8 within one.
        Run("load StartScreenMobile", "send Dialog showDialogLoading", "wait 1");
        Assert.True(Text("Dialog").color.a > 2.99f);
        Run("send Dialog hideDialogLoading", "wait 1");
        Assert.True(Text("Dialog").color.a < 2.8f);
    }

    [Fact]
    public void ABlankSavedNameCountsAsNone()
    {
        // A name of only spaces leaves the input editable and the placeholder empty.
        PlayerPrefs.SetString("USERNAME", "  ");
        Run("load SceneShare");
        Assert.True(Get<InputField>("InputName").enabled);
        Assert.Equal(string.Empty, Text("Placeholder").text);
    }

    [Fact]
    public void ControllerScreenWaitsWhileDisconnected()
    {
        // The Play base starts disconnected, so after a second the controller screen is still
        // loaded.
        Run("load SceneConnect", "wait 1");
        Assert.Equal("SceneConnect", Application.loadedLevelName);
    }
}
