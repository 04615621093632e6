// The world half of the scene: camera, managers, data, pools, fighters, bullets and effects.
using System.Collections.Generic;
using AFramework;
using Spine.Unity;
using Spine.Unity.Modules;
using TMPro;
using UnityEngine;

public partial class Scene
{
    /// <summary>
    /// The order here matters. BuildPools assigns caches[0] to caches[3] to the spear, bow, hammer
    /// and knife fields by position, and the sound and menu lists follow it too. Weapon infos, by
    /// contrast, are indexed by the enum value.
    /// </summary>
    static readonly BulletType[] Weapons = { BulletType.Spear, BulletType.Bow, BulletType.Hammer, BulletType.Knife };

    /// <summary>
    /// These three fields are set in BuildWorld and read again by the UI half of the scene.
    /// </summary>
    GameData m_GameData;
    MapManager m_MapManager;
    ActionPhase m_ActionPhase;

    /// <summary>
    /// The main camera sits at z -10 inside CameraContainer with orthographic size 5. The
    /// container, not the camera, is what GameController receives.
    /// </summary>
    void BuildWorld()
    {
        Transform root = m_Root.transform;
        GameObject cameraContainer = Node("CameraContainer", root);
        GameObject mainCamera = Node("Main Camera", cameraContainer.transform);
        mainCamera.transform.localPosition = new Vector3(0, 0, -10);
        mainCamera.AddComponent<Camera>().orthographicSize = 5;
        mainCamera.AddComponent<CameraManager>();

        BuildGlobalInfo(root);
        BuildSound(root);
        BuildEffects(root);

        Node("BackgroundPool", root).AddComponent<BackgroundPool>();
        // The weapon infos are loaded once and shared by GameData and BuildPools, which reads each
        // level's damage from them.
        var weaponInfors = Asset<WeaponInfors>("WeaponInfors");
        m_MapManager = BuildMap(root);

        m_GameData = Node("GameData", root).AddComponent<GameData>();
        m_GameData.MapManager = m_MapManager;
        // The play, weapon, skin and promo data start as empty objects or lists. Only the info
        // assets are loaded from data.
        m_GameData.LevelPlayData = new LevelPlayData { Modes = new List<ModePlayInfor>() };
        m_GameData.WeaponDatas = new WeaponDatas { Weapons = new List<WeaponData>() };
        m_GameData.SkinDatas = new SkinDatas();
        m_GameData.PromoDatas = new PromoPackDatas();
        m_GameData.WeaponInfors = weaponInfors;
        m_GameData.CoinPackInfors = Asset<CoinPackInfors>("CoinPackInfors");
        m_GameData.SkinInfors = Asset<SkinInfors>("SkinInfors");
        m_GameData.PromoPackInfors = new List<PromoPackInfor>();
        // Pack i gets type (PromoPackType)i, price promoPrices[i] and a purchase key ending in i +
        // 1. For example, i = 2 gives type 2, price 9.99 and key suffix _3. The four prices match
        // the four packs the UI builds.
        float[] promoPrices = { 1.99f, 4.99f, 9.99f, 2.99f };
        for (int i = 0; i < promoPrices.Length; i++)
        {
            m_GameData.PromoPackInfors.Add(new PromoPackInfor { Type = (PromoPackType)i, Price = promoPrices[i], IapKey = "com.tormevex.ixralin.promo_" + (i + 1) });
        }

        var gameController = Node("GameController", root).AddComponent<GameController>();
        gameController.CameraContainer = cameraContainer.transform;
        // Two screen-shake presets: a short light one and a longer, stronger one with more
        // vibrato.
        gameController.ShakeInfor1 = new ShakeInfor { Duration = 0.3f, Streng = 0.3f, Vibrato = 10 };
        gameController.ShakeInfor2 = new ShakeInfor { Duration = 0.5f, Streng = 1f, Vibrato = 20 };

        var tutorial = Node("TutorialController", root).AddComponent<TutorialController>();
        // Both tutorial prefabs are built under m_Prefabs. The attack tutorial gets its own aim
        // dot, separate from the one BuildPools makes.
        tutorial.AttackTutorialPrefab = BuildAttackTutorial();
        tutorial.MoveTutorialPrefab = Node("MoveTutorial", m_Prefabs);
        tutorial.MoveTutorialPrefab.AddComponent<MoveTutorial>();
        Art(Node("ArrowAnim", tutorial.MoveTutorialPrefab.transform), "Arrow");

        m_ActionPhase = Node("ActionPhase", root).AddComponent<ActionPhase>();
        BuildPools(root, weaponInfors);

        Node("AdsManager", root).AddComponent<AdsManager>();
        Node("TrackingManager", root).AddComponent<TrackingManager>();
        Node("UnityIap", root).AddComponent<UnityIap>();
        // Offline earnings are set to one per minute.
        Node("OfflineEarningManager", root).AddComponent<OfflineEarningManager>().NumPerMunite = 1;
        Node("GameManager", root).AddComponent<GameManager>();
    }

    void BuildGlobalInfo(Transform root)
    {
        // Each layer field is a bit mask, 1 shifted by the layer number. PlayerLayer combines the
        // player's body bit and hit-area bit, so it matches both.
        var info = Node("GlobalInfo", root).AddComponent<GlobalInfo>();
        info.DamageLayer = 1 << PlayerBodyLayer;
        info.DamageLayerEnemy = 1 << EnemyBodyLayer;
        info.PlayerLayer = (1 << PlayerBodyLayer) | (1 << PlayerHitAreaLayer);
        info.HitAreaLayer = 1 << PlayerHitAreaLayer;
        info.HitAreaLayerEnemy = 1 << EnemyHitAreaLayer;
        // The enemy skin names and, for each weapon, one attachment name per level.
        info.SkinList = new[] { "Enemy1", "Enemy2", "Enemy3" };
        info.SpearAttachmentList = Attachments("Spear");
        info.BowAttachmentList = Attachments("Bow");
        info.BowArrowAttachmentList = Attachments("Arrow");
        info.HammerAttachmentList = Attachments("Hammer");
        info.KnifeAttachmentList = Attachments("Knife");
        info.MainCharacterOffsetX = -3.3f;
        info.MainCharacterOffsetY = -3.2f;
    }

    /// <summary>
    /// Returns MaxLevel names, where index i holds weapon + (i + 1). For example,
    /// Attachments("Bow")[0] is "Bow1".
    /// </summary>
    static string[] Attachments(string weapon)
    {
        var names = new string[GlobalInfo.MaxLevel];
        for (int i = 0; i < names.Length; i++)
        {
            names[i] = weapon + (i + 1);
        }
        return names;
    }

    void BuildSound(Transform root)
    {
        var sound = Node("SoundController", root).AddComponent<SoundController>();
        // Reflection fills every public field of type SoundInfor with Sound(field name). A new
        // SoundInfor field is therefore loaded by its own name, with no change here.
        foreach (var field in typeof(SoundController).GetFields())
        {
            if (field.FieldType == typeof(SoundInfor))
            {
                field.SetValue(sound, Sound(field.Name));
            }
        }
        sound.WeaponSoundInfors = new List<WeaponSoundInfor>();
        // One attack and one hit sound per weapon, in Weapons order, named from the enum value,
        // for example "HammerAttack" and "HammerHit".
        foreach (BulletType weapon in Weapons)
        {
            sound.WeaponSoundInfors.Add(new WeaponSoundInfor { Attack = Sound(weapon + "Attack"), Hit = Sound(weapon + "Hit") });
        }
    }

    void BuildEffects(Transform root)
    {
        Node("EffectPool", root).AddComponent<EffectPool>();
        var effects = Node("EffectManager", root).AddComponent<EffectManager>();

        // The score pop-up prefab gets its text and Animator through named members, and despawns
        // after a LiveTime of 1.
        GameObject scoreUp = Node("ScoreUp", m_Prefabs);
        var score = scoreUp.AddComponent<ScoreUp>();
        Set(score, "_txtScore", Node("Text", scoreUp.transform).AddComponent<TextMeshPro>());
        Set(score, "_ani", scoreUp.AddComponent<Animator>());
        scoreUp.AddComponent<AutoDespawnEffect>().LiveTime = 1;
        effects.ScoreUp = scoreUp;

        effects.EnemyDie = Effect("EnemyDie");
        effects.HeadShoot = Effect("HeadShoot");
        effects.PlayerDie = Effect("PlayerDie");
        effects.HitEffect = Effect("HitEffect");
        effects.FireworksOnCompleted = new List<GameObject> { Effect("Fireworks1"), Effect("Fireworks2") };

        // The grave prefab has its renderer and two sprites, grass first, then desert.
        GameObject rip = Node("Rip", m_Prefabs);
        var grave = rip.AddComponent<Rip>();
        grave.Render = Art(rip, "Rip");
        grave.Sprites = new List<Sprite> { new Sprite("RipGrass"), new Sprite("RipDesert") };
        effects.Rip = rip;

        effects.WeaponShadow = Node("WeaponShadow", m_Prefabs);
        Art(effects.WeaponShadow, "Shadow");
        effects.WeaponTrail = Node("WeaponTrail", m_Prefabs);
        effects.WeaponTrail.AddComponent<TrailRenderer>();
    }

    /// <summary>
    /// A particle effect prefab under m_Prefabs that despawns after a LiveTime of 1.
    /// </summary>
    GameObject Effect(string name)
    {
        GameObject effect = Node(name, m_Prefabs);
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<AutoDespawnEffect>().LiveTime = 1;
        return effect;
    }

    MapManager BuildMap(Transform root)
    {
        GameObject map = Node("MapManager", root);
        // The loop manager sits beside the map and starts with no groups. The map manager keeps a
        // reference to it.
        var loop = Node("BackgroundGroupLoopManager", root).AddComponent<BackgroundGroupLoopManager>();
        loop.Groups = new List<Transform>();
        var manager = map.AddComponent<MapManager>();
        manager.BackgroumdGroup = Node("BackgroundGroup", m_Prefabs);
        manager.BackgroumdGroup.AddComponent<BackgroundGroupLoop>();
        manager.BackgroundItemPrefab = Node("BackgroundItem", m_Prefabs);
        manager.BackgroundItemPrefab.AddComponent<SpriteRenderer>();
        manager.BackgroundContainer = Node("BackgroundContainer", root).transform;
        // Level and background infos are loaded as asset lists under the names Level and
        // Background.
        manager.Levels = Assets<LevelInfor>("Level");
        manager.Backgrounds = Assets<BackgroundInfor>("Background");
        manager.BackgroundGroupLoopManager = loop;
        // MinY and MaxY give the map a vertical range from -4.2 to -2.2.
        manager.MinY = -4.2f;
        manager.MaxY = -2.2f;
        return manager;
    }

    GameObject BuildAimDot()
    {
        // The single Dot child serves both as DotPrefab and as the first entry of Points, which
        // starts with that one dot out of NumPoint 25.
        GameObject aimDot = Node("AimDot", m_Prefabs);
        GameObject dot = Node("Dot", aimDot.transform);
        Art(dot, "Dot");
        var line = aimDot.AddComponent<AimDot>();
        line.DotPrefab = dot;
        line.NumPoint = 25;
        line.Points = new List<Transform> { dot.transform };
        return aimDot;
    }

    GameObject BuildAttackTutorial()
    {
        GameObject tutorial = Node("AttackTutorial", m_Prefabs);
        tutorial.AddComponent<FollowTarget>();
        var attack = tutorial.AddComponent<AttackTutorial>();
        attack.AimDotPrefab = BuildAimDot();
        // The hand sits at (-1.5, -1) relative to the tutorial and shows the Hand art.
        attack.Hand = Node("Hand", tutorial.transform, -1.5f, -1f).transform;
        Art(attack.Hand.gameObject, "Hand");
        return tutorial;
    }

    void BuildPools(Transform root, WeaponInfors weaponInfors)
    {
        // Pool sizes are one player, five enemies, and two bullets for each weapon level. Both
        // fighters share the same aim dot and HP bar prefabs.
        var pools = Node("MyPoolManager", root).AddComponent<MyPoolManager>();
        GameObject aimDot = BuildAimDot();
        GameObject hpBar = Node("HpBar", m_Prefabs);
        hpBar.AddComponent<HpBar>().Progress = Node("Progress", hpBar.transform).transform;
        pools.PlayerCache = Cache(Fighter("Player", false, aimDot, hpBar), 1);
        pools.EnemyCache = Cache(Fighter("Enemy", true, aimDot, hpBar), 5);
        var caches = new List<MyPoolManager.PoolCacheInfo[]>();
        foreach (BulletType weapon in Weapons)
        {
            var levels = new MyPoolManager.PoolCacheInfo[GlobalInfo.MaxLevel];
            for (int level = 0; level < levels.Length; level++)
            {
                // A level's damage is read from UpdataInfors[level].Dame of the weapon at index
                // (int)weapon. Each weapon therefore needs at least MaxLevel update infos. For
                // example, the hammer at level index 1 builds "HammerBullet2".
                levels[level] = Cache(Bullet(weapon, level, weaponInfors.Weapons[(int)weapon].UpdataInfors[level].Dame), 2);
            }
            caches.Add(levels);
        }
        pools.SpearCaches = caches[0];
        pools.BowCaches = caches[1];
        pools.HammerCaches = caches[2];
        pools.KnifeCaches = caches[3];
    }

    static MyPoolManager.PoolCacheInfo Cache(GameObject prefab, int count)
    {
        // Pools hold the prefab's PooledObject, which both Fighter and Bullet add. For a prefab
        // without it, GetComponent returns null.
        return new MyPoolManager.PoolCacheInfo { CacheObject = prefab.GetComponent<PooledObject>(), CacheNum = count };
    }

    /// <summary>
    /// A Spine fighter: trigger hit areas for head and body that follow their bones, and a child per
    /// named bone with a body and a solid collider for the ragdoll. The enemy faces left.
    /// </summary>
    GameObject Fighter(string name, bool isEnemy, GameObject aimDot, GameObject hpBar)
    {
        GameObject go = Node(name, m_Prefabs);
        // The facing factor mirrors the x offsets for enemies. For example, FirePosition's x of
        // 0.6 becomes -0.6 for an enemy.
        float facing = isEnemy ? -1 : 1;
        go.AddComponent<PooledObject>();
        go.AddComponent<SkeletonAnimation>().initialFlipX = isEnemy;
        go.AddComponent<SkeletonRagdoll2D>();

        // Hit areas go on the side's hit-area layer and ragdoll bones on its body layer. These are
        // the layers the GlobalInfo masks select.
        int hitAreaLayer = isEnemy ? EnemyHitAreaLayer : PlayerHitAreaLayer;
        int bodyLayer = isEnemy ? EnemyBodyLayer : PlayerBodyLayer;
        var hitHead = HitArea(go, "HitHead", "head", 0, 1.6f, 0.8f, 0.7f, hitAreaLayer);
        var hitBody = HitArea(go, "HitBody", "body", 0, 0.85f, 0.8f, 0.8f, hitAreaLayer);
        Transform head = Bone(go, "head", 0, 1.6f, 0.3f, 0.3f, bodyLayer);
        Transform body = Bone(go, "body", 0, 0.85f, 0.3f, 0.5f, bodyLayer);
        Bone(go, "leg", 0, 0.2f, 0.5f, 0.4f, bodyLayer);

        GameObject fire = Node("FirePosition", go.transform, 0.6f * facing, 1.2f);
        // The fire point follows the bone named VuKhi_R.
        fire.AddComponent<BoneFollower>().boneName = "VuKhi_R";
        GameObject aim = Node("AimPosition", go.transform, 1.2f * facing, 1.4f);

        // The cast to BaseCharacter lets the two branches of the conditional share one type.
        BaseCharacter character = isEnemy ? go.AddComponent<Enemy>() : (BaseCharacter)go.AddComponent<Player>();
        character.HitArea = new Collider2D[] { hitHead, hitBody };
        character.FirePosition = fire.transform;
        character.AimPosition = aim.AddComponent<SkeletonUtilityBone>();
        character.BuiTrai = Node("BuiTrai", go.transform, -0.3f, 0).AddComponent<ParticleSystem>();
        character.BuiPhai = Node("BuiPhai", go.transform, 0.3f, 0).AddComponent<ParticleSystem>();
        character.IsEnemy = isEnemy;
        // The player gets its aim dot and body through public members. The enemy gets body, head
        // and HP bar through named members set by Set.
        if (character is Player player)
        {
            player.AimDotPrefab = aimDot;
            player.BodyTransform = body;
        }
        else
        {
            Set(character, "_bodyTransform", body);
            Set(character, "_headTransform", head);
            Set(character, "_hpbarPrefab", hpBar);
        }
        return go;
    }

    /// <summary>
    /// A hit area is a trigger box on its own child that follows the named bone.
    /// </summary>
    static Collider2D HitArea(GameObject fighter, string name, string bone, float x, float y, float width, float height, int layer)
    {
        GameObject area = Node(name, fighter.transform, x, y);
        area.layer = layer;
        area.AddComponent<BoneFollower>().boneName = bone;
        return Box(area, width, height, true);
    }

    /// <summary>
    /// A ragdoll part is a child named after its bone, with a kinematic body and a solid box,
    /// following that bone.
    /// </summary>
    static Transform Bone(GameObject fighter, string name, float x, float y, float width, float height, int layer)
    {
        GameObject bone = Node(name, fighter.transform, x, y);
        bone.layer = layer;
        bone.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Box(bone, width, height, false);
        bone.AddComponent<BoneFollower>().boneName = name;
        return bone.transform;
    }

    /// <summary>
    /// One weapon level's projectile: spear and bow pierce, the knife slashes (both stick), the hammer
    /// bounces; the bow's last level throws two.
    /// </summary>
    GameObject Bullet(BulletType weapon, int level, int damage)
    {
        // The name uses the 1-based level, so level index 2 of the bow gives "BowBullet3".
        GameObject go = Node(weapon + "Bullet" + (level + 1), m_Prefabs);
        go.AddComponent<Rigidbody2D>();
        Art(go, weapon + "Bullet");
        go.AddComponent<PooledObject>();
        // The body box is 0.6 by 0.2, offset back by 0.2. A separate 0.2 box on a child at x 0.4
        // forms the tip.
        Box(go, 0.6f, 0.2f, false).offset = new Vector2(-0.2f, 0);
        Box(Node("Tip", go.transform, 0.4f, 0), 0.2f, 0.2f, false);

        BaseBulletHitEvent hit;
        BaseBulletRotation rotation;
        // The spear takes the default branch. The bow shares its hit type but rotates with its
        // velocity.
        switch (weapon)
        {
            case BulletType.Hammer:
                hit = go.AddComponent<BounceBulletHitEvent>();
                rotation = go.AddComponent<ClockBulletRotation>();
                break;
            case BulletType.Knife:
                hit = go.AddComponent<SlashBulletHitEvent>();
                rotation = go.AddComponent<ClockBulletRotation>();
                break;
            case BulletType.Bow:
                hit = go.AddComponent<PiecingBulletHitEvent>();
                rotation = go.AddComponent<FollowVelocityBulletRotation>();
                break;
            default:
                hit = go.AddComponent<PiecingBulletHitEvent>();
                rotation = go.AddComponent<ArrowBulletRotation>();
                break;
        }
        // All weapons share the same trajectory component.
        var trajectory = go.AddComponent<ArrowBulletTrajectory>();
        // Only the bow at the last level index, MaxLevel - 1, gets DoubleBullet. Every other
        // weapon and level gets BaseBullet.
        BaseBullet bullet = weapon == BulletType.Bow && level == GlobalInfo.MaxLevel - 1 ? go.AddComponent<DoubleBullet>() : go.AddComponent<BaseBullet>();
        go.AddComponent<WeaponTrail>();
        bullet.HitHandler = hit;
        bullet.TrajectoryHandler = trajectory;
        bullet.RotationHandler = rotation;
        bullet.BulletType = weapon;
        bullet.Damage = damage;
        return go;
    }
}
