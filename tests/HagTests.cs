/*
 * Builds the Hag's tower from plain GameObjects, steps frames, and checks her state machine, magic
 * ability, room manager, voice and radar. Every test calls BuildRoom first, which resets the host,
 * replaces Game.current and wires up the player, room, voice and Hag prefab. Tests then drive her
 * by setting flags such as isTakingDamage or isTakingMagicDamage and advancing frames with
 * Host.Frame, Host.Frames, Host.Run or RunUntil. They assert on her current state, position,
 * health, animator triggers and the clips the voice played. Most tests end by checking that
 * Host.Errors is empty, so an exception in any frame fails them.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The Hag: her states, magic, room and voice, run by the stand-in's loop in her tower.
public class HagTests
{
    /// <summary>
    /// BuildRoom sets these fields. xUnit makes a new class instance for each test, so they never
    /// carry over between tests.
    /// </summary>
    StatePatternHag hag;
    GameObject player;
    HagsAudioManager voice;

    /// <summary>
    /// Each name becomes an empty AudioClip with only its name set. The Played assertions compare
    /// against these names.
    /// </summary>
    static readonly string[] ClipNames = { "impactSoundEffect", "ScratchSoundEffect", "Aargh", "Ooh", "Aaow",
        "ThatHurtYaWeeNumpty", "NoTeaForYouDragon", "GiveMeBackMyDragon" };

    // Counts the dying voices that are made.
    public class VoiceCounter : MonoBehaviour
    {
        /// <summary>
        /// This count is static, so it outlives any voice object and is shared across tests.
        /// SheDiesOnce zeroes it before counting.
        /// </summary>
        public static int made;
        void Awake() { made++; }
    }

    // The tower: floor at y 5, the Hag at the origin of it facing +z, seven attack positions at
    // x -3..3 above her, a gallery trigger at y 7 beyond them, the voice, and the player.
    void BuildRoom(Vector3 playerAt)
    {
        // The host is cleared first, so everything below is built afresh for each test.
        Host.Reset();
        Game.current = new Game();
        // The rigidbody and half-unit box let the player set off the gallery trigger in the
        // levitation test.
        player = new GameObject("ActionDetector") { tag = "Player" };
        player.transform.position = playerAt;
        player.AddComponent<HealthManager>().playerHealth = 100;
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        new GameObject("GameManager").AddComponent<StateManager>().Player = player;

        var roomGO = new GameObject("HagsTower3");
        // Centred at (0, 7, 4) with size (8, 1, 1.2), the gallery spans x -4..4, y 6.5..7.5 and z
        // 3.4..4.6.
        roomGO.transform.position = new Vector3(0, 7, 4);
        var gallery = roomGO.AddComponent<BoxCollider>();
        gallery.isTrigger = true;
        gallery.size = new Vector3(8, 1, 1.2f);
        var room = roomGO.AddComponent<HagsTower3_RoomManager>();
        for (int i = 1; i <= 7; i++)
        {
            var point = new GameObject("AttackPosition" + i);
            // i - 4 places positions 1..7 at x -3..3, all at y 7 and z 1.
            point.transform.position = new Vector3(i - 4, 7, 1);
            // The room manager's AttackPosition1..7 fields are filled by reflection using their
            // names. If a field is renamed, GetField returns null and SetValue throws.
            typeof(HagsTower3_RoomManager).GetField("AttackPosition" + i).SetValue(room, point);
        }

        var audioGO = new GameObject("HagsAudioManager");
        audioGO.AddComponent<AudioSource>();
        voice = audioGO.AddComponent<HagsAudioManager>();
        voice.clips = ClipNames.Select(n => new AudioClip { name = n }).ToArray();

        GameObject prefab = Host.Prefab("Hag", go =>
        {
            go.tag = "Enemy";
            // The five clips' names and lengths feed the Hag's Animation_*_Length values. For
            // example, FallBackwards gives the 2 s death length.
            go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] {
                new AnimationClip { name = "Hag_Attack_Swipe", length = 0.8f }, new AnimationClip { name = "Hag_Alarmed", length = 1.5f },
                new AnimationClip { name = "Hag_RecoilFromBlow", length = 0.6f }, new AnimationClip { name = "FallBackwards", length = 2f },
                new AnimationClip { name = "Hag_Attack_Levitating", length = 1.2f } } };
            go.AddComponent<SphereCollider>().radius = 0.3f;
            go.AddComponent<Pathfinding.Seeker>();
            go.AddComponent<AudioSource>();
            go.AddComponent<Hags_MagicAttack_Ability>();
            var h = go.AddComponent<StatePatternHag>();
            h.hagMeshRenderer = Child(go, "Hag_Mesh").AddComponent<SkinnedMeshRenderer>();
            h.eyes = Child(go, "Eyes").transform;
            var cube = Child(go, "Pointing Cube");
            cube.AddComponent<MeshRenderer>();
            cube.AddComponent<AngleRadar>();
            Child(go, "CombatSparksEmitPoint");
            h.damageParticleSystem = Host.Prefab("Sparks", null);
            // Every ghostly voice made from this prefab carries a VoiceCounter, so SheDiesOnce can
            // count how many her death spawns.
            h.PR_HagsGhostlyVoice = Host.Prefab("PR_HagsGhostlyVoice", v => v.AddComponent<VoiceCounter>());
            // -1 sets every bit, so the mask includes all layers.
            h.myLayerMask = -1;
        });
        // She spawns at (0, 5, 0) on the floor, and the identity rotation faces her along +z.
        hag = UnityEngine.Object.Instantiate(prefab, new Vector3(0, 5, 0), Quaternion.identity).GetComponent<StatePatternHag>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // Passing false for worldPositionStays leaves the child at the parent's origin in local
        // terms.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static void RunUntil(Func<bool> done, float seconds)
    {
        // Runs at most seconds / Host.FixedStep frames and stops as soon as done holds, so seconds
        // is a time limit rather than a fixed wait. The Assert fails the test if the limit runs
        // out first.
        for (int i = 0; i < seconds / Host.FixedStep && !done(); i++) Host.Frame();
        Assert.True(done());
    }

    /// <summary>
    /// Returns the names of every clip the voice's AudioSource recorded as played, in order.
    /// </summary>
    string[] Played() => voice.GetComponent<AudioSource>().played.Select(c => c.name).ToArray();

    [Fact]
    public void StandsFlourishesChasesFightsAndBacksteps()
    {
        BuildRoom(new Vector3(0, 5, 3));
        // Equal bounds leave no spread between minTime and maxTime, which makes the standing
        // timing repeatable.
        hag.minTime = hag.maxTime = 0.5f;
        Host.Frames(10);
        Assert.Same(hag.standingState, hag.currentState);

        // A hit while she stands sends her into the flourish with the isAlarmed trigger.
        hag.isTakingDamage = true;
        Host.Frames(2);
        Assert.Same(hag.flourishState, hag.currentState);
        Assert.Contains("isAlarmed", hag.animator.triggers);
        // A second hit lands during the flourish. 1.55 s is just past the 1.5 s Hag_Alarmed clip.
        // Health still reads 200 afterwards, so neither hit outside the fight cost anything.
        hag.isTakingDamage = true;
        Host.Run(1.55f);
        Assert.Same(hag.chaseState, hag.currentState);
        Assert.Equal(200f, hag.monsterHealth);

        // The player stays at z 3. One frame after she reaches the fight state she stands at z 2,
        // one unit short of him.
        RunUntil(() => hag.currentState == hag.fightState, 6);
        Host.Frame();
        Assert.Equal(new Vector3(0, 5, 2), hag.transform.position);
        Assert.Equal(200f, hag.monsterHealth);
        Host.Run(0.6f);
        Assert.Contains("isAttacking", hag.animator.triggers);

        // At z 2.5 the player is half a unit from her, and she backsteps within a frame. Moving
        // him out to z 5 sets her chasing again within three frames.
        player.transform.position = new Vector3(0, 5, 2.5f);
        Host.Frame();
        Assert.Same(hag.backStepState, hag.currentState);
        player.transform.position = new Vector3(0, 5, 5);
        Host.Frames(3);
        Assert.Same(hag.chaseState, hag.currentState);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LevitatesToTheNearestPointCastsAndComesDownToChase()
    {
        // At (1.8, 7, 4) the player is inside the gallery box, which the first frame detects.
        BuildRoom(new Vector3(1.8f, 7, 4));
        Host.Frame();
        Assert.True(HagsTower3_RoomManager.instance.playerIsInGallery);
        hag.isTakingDamage = true;
        // 1.6 s covers the 1.5 s alarmed clip. With the player in the gallery she then levitates
        // instead of chasing.
        Host.Run(1.6f);
        Assert.Same(hag.levitateState, hag.currentState);

        RunUntil(() => hag.MagicAbility.casting, 12);
        // Her target lies over position 6 at x 2, the nearest of x -3..3 to the player's 1.8. Only
        // x and z are compared here.
        Assert.Equal(new Vector3(2, 0, 1), new Vector3(hag.attackPointHag.x, 0, hag.attackPointHag.z));
        Assert.True(Vector3.Distance(hag.transform.position, hag.attackPointHag) <= 1f);
        Vector3[] points = { hag.attackPoint1, hag.attackPoint2, hag.attackPoint3, hag.attackPoint4, hag.attackPoint5, hag.attackPoint6, hag.attackPoint7 };
        // All seven points share one height, 7.2 + sin(2 * Time.time), so they bob together.
        Assert.All(points, p => Assert.Equal(points[0].y, p.y));
        Assert.Equal(7.2f + Mathf.Sin(Time.time * 2f), points[0].y, 4);

        // 1.25 s of casting, just past the 1.2 s levitating attack clip, costs the player 10
        // health, taking him from 100 to 90.
        Host.Run(1.25f);
        Assert.Equal(90, HealthManager.instance.playerHealth);

        // Once the player leaves the gallery she comes back down to (0, 5, 0) before chasing, and
        // no further magic reaches him.
        player.transform.position = new Vector3(0, 5, 3);
        RunUntil(() => hag.currentState == hag.chaseState, 12);
        Assert.Equal(new Vector3(0, 5, 0), hag.transform.position);
        Assert.Equal(90, HealthManager.instance.playerHealth);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ASwordHitInTheFightCostsHealthFlashesAndSparks()
    {
        // At z 0.9 the player is close enough that she reaches the fight state within 3 s.
        BuildRoom(new Vector3(0, 5, 0.9f));
        RunUntil(() => hag.currentState == hag.fightState, 3);
        hag.isTakingDamage = true;
        // A sword hit with a contact point takes 30 health (200 to 170), fires the damage trigger,
        // starts the flash, and drops the sparks clone at that point with the impact sound.
        hag.collisionPoint = new Vector3(0, 5, 0.4f);
        Host.Frame();
        Assert.Equal(170f, hag.monsterHealth);
        Assert.Contains("isTakingDamage", hag.animator.triggers);
        Assert.True(hag.isFlashing);
        Assert.Equal(hag.collisionPoint, GameObject.Find("Sparks(Clone)").transform.position);
        Assert.Contains("impactSoundEffect", Played());
        // Half a second later the flash has ended and the emission colour is back to black.
        Host.Run(0.5f);
        Assert.False(hag.isFlashing);
        Assert.Equal(Color.black, hag.hagMaterial.GetColor("_EmissionColor"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MagicHitsRunTheSpeechAndNoneWhileCasting()
    {
        BuildRoom(new Vector3(0, 5, 3));
        Host.Frame();
        // Each hit sets the flag and then runs 2.1 s, so all of one hit's sounds are played before
        // the next hit.
        Action hit = () => { hag.isTakingMagicDamage = true; Host.Run(2.1f); };
        hit();
        Assert.Contains("isTakingMagicDamage", hag.animator.triggers);
        hit();
        // While she is casting, the hit plays only the impact sound. That is the lone
        // impactSoundEffect in the expected list.
        hag.MagicAbility.casting = true;
        hit();
        hag.MagicAbility.casting = false;
        hit();
        hit();
        hit();
        // Hits one, two and four each play impact, a cry and a line: Aargh with
        // ThatHurtYaWeeNumpty, Ooh with NoTeaForYouDragon, and Aargh with GiveMeBackMyDragon. Hits
        // five and six play only impact and Aaow.
        Assert.Equal(new[] { "impactSoundEffect", "Aargh", "ThatHurtYaWeeNumpty", "impactSoundEffect", "Ooh", "NoTeaForYouDragon",
            "impactSoundEffect", "impactSoundEffect", "Aargh", "GiveMeBackMyDragon", "impactSoundEffect", "Aaow", "impactSoundEffect", "Aaow" }, Played());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SheDiesOnce()
    {
        BuildRoom(new Vector3(0, 5, 3));
        VoiceCounter.made = 0;
        Host.Frame();
        // 200 damage takes all of her 200 health.
        hag.DecrementHealth(200);
        // The game is paused for a few frames while she falls: Update still runs, scaled time stands.
        Host.Frame();
        Time.timeScale = 0;
        Host.Frames(5);
        Time.timeScale = 1;
        // 1.9 s after unpausing she is flagged dead and no voice has been made yet. 0.3 s later
        // she is gone, exactly one voice exists and there is a single explosion clone.
        Host.Run(1.9f);
        Assert.True(hag.animator.GetBool("isDead"));
        Assert.Equal(0, VoiceCounter.made);
        Host.Run(0.3f);
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(hag == null);
        Assert.Equal(1, VoiceCounter.made);
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "PR_HagsDeath_Explosion(Clone)");
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnimationLengthsComeFromTheClipsByName()
    {
        BuildRoom(new Vector3(0, 5, 3));
        Assert.Equal(new[] { 0.8f, 1.5f, 0.6f, 2f, 1.2f }, new[] { hag.Animation_Attack_Length, hag.Animation_Alarmed_Length,
            hag.Animation_Damage_Length, hag.Animation_Death_Length, hag.Animation_Attack_Levitating_Length });
    }

    [Fact]
    public void HagsAngleRadarReportsAPlayerNearAGridAxis()
    {
        BuildRoom(new Vector3(0, 5, 3));
        // The radar gets its own MeshRenderer as its flag. Within two frames it has taken the
        // player as its target.
        var radar = new GameObject("Radar").AddComponent<HagsAngleRadar>();
        radar.transform.position = new Vector3(0, 5, 0);
        radar.meshRendererFlag = radar.gameObject.AddComponent<MeshRenderer>();
        Host.Frames(2);
        Assert.Same(player, radar.playerTarget);
        Assert.True(radar.isOriented);
        // At (3, 5, 3) the player is 45 degrees off both axes from the radar at the origin, so it
        // is not oriented and the flag turns yellow. At (5, 5, 0.6) he is about 7 degrees off the
        // x axis, which counts as oriented.
        player.transform.position = new Vector3(3, 5, 3);
        Host.Frame();
        Assert.False(radar.isOriented);
        Assert.Equal(Color.yellow, radar.meshRendererFlag.material.color);
        player.transform.position = new Vector3(5, 5, 0.6f);
        Host.Frame();
        Assert.True(radar.isOriented);
    }
}
