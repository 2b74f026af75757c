/*
 * Builds the match's prefabs in code and hands each to Engine.Prefab under the name other code
 * loads it by. Bits supplies the small steps: child objects that take their parent's layer,
 * colliders, renderers with their own material, particle systems, clip arrays and Resources
 * lookups. Prefabs keeps item and weapon stats as rows of boxed values, and each builder unpacks a
 * row by index into component fields, so a column's position in its table must match the index its
 * builder reads. Register runs the builders in one order, which puts effects, UI and projectiles
 * ahead of the weapons, items, cars and scenery that look them up by name.
 */
using UnityEngine;

// Small helpers for the match data: layers as the game's masks expect them, and the usual parts of an object.
public static class Bits
{
    // Layers: 0 default obstacles, 11 ground and 23 cars (the aim ray's 8390657), 26 buildings (roof and floor rays), 4 water, 5 UI,
    // 8 the human's controller and body, 16 the human's hit trigger, and the other triggers each on their own layer.
    public const int Default = 0, IgnoreRaycast = 2, WaterL = 4, UI = 5, HumanL = 8, FireControl = 9, Core = 10,
        Ground = 11, ItemL = 12, BulletL = 13, Action = 14, Gas = 15, HitL = 16, CarL = 23, Building = 26;
    // What the spawn rays (players, loot, cars, scenery) look at: only a ground tag on top counts.
    public const int SpawnMask = (1 << Default) | (1 << WaterL) | (1 << Ground) | (1 << CarL) | (1 << Building);

    /// <summary>
    /// Creates the object through Kit.Obj and places it at the given local position. A layer of -1
    /// means inherit: the child takes its parent's layer as it stands at this call, or 0 with no
    /// parent. Builders that set p.layer first, as the item, car and human builders do, therefore
    /// get children on that layer; a car's Model, for example, lands on 23. A later change to the
    /// parent's layer does not reach children already made.
    /// </summary>
    public static GameObject Go(string name, GameObject parent, float x = 0, float y = 0, float z = 0, int layer = -1, string tag = null, bool active = true)
    {
        GameObject go = Kit.Obj(name, parent, tag, active);
        go.transform.localPosition = new Vector3(x, y, z);
        go.layer = layer >= 0 ? layer : parent != null ? parent.layer : 0;
        return go;
    }
    /// <summary>
    /// Size and center are in the object's local space; with trigger set, the box reports overlaps
    /// instead of blocking.
    /// </summary>
    public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger = false)
    {
        return go.Add<BoxCollider>("size", size, "center", center, "isTrigger", trigger);
    }
    public static SphereCollider Sphere(GameObject go, float radius, bool trigger = false)
    {
        return go.Add<SphereCollider>("radius", radius, "isTrigger", trigger);
    }
    /// <summary>
    /// Each call makes a new Standard-shader material, so no two renderers built here share one.
    /// </summary>
    public static Material Mat(string name) { return new Material(Shader.Find("Standard")) { name = name }; }
    /// <summary>
    /// Adds only a renderer, whose material is named after the object (for example "Model"); no
    /// mesh filter or mesh is added here.
    /// </summary>
    public static MeshRenderer Mesh(GameObject go)
    {
        MeshRenderer r = go.Add<MeshRenderer>();
        r.material = Mat(go.name);
        return r;
    }
    /// <summary>
    /// The particle system goes on a new child, which inherits the parent's layer through Go.
    /// </summary>
    public static ParticleSystem Fx(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        return Go(name, parent, x, y, z).Add<ParticleSystem>();
    }
    /// <summary>
    /// Loads n clips named name0 to name(n-1); Clips("turbo", 3) gives turbo0, turbo1 and turbo2,
    /// and n = 0 yields an empty array.
    /// </summary>
    public static AudioClip[] Clips(string name, int n)
    {
        var a = new AudioClip[n];
        for (int i = 0; i < n; i++) a[i] = Kit.Clip(name + i);
        return a;
    }
    /// <summary>
    /// Looks the prefab up by its registered path, so that prefab must already be registered when a
    /// builder calls this.
    /// </summary>
    public static GameObject Pre(string path) { return Resources.Load<GameObject>(path); }
    /// <summary>
    /// Needs a prefab under that path and returns its component of type T, as the item builder does
    /// for ItemDescriptionUI.
    /// </summary>
    public static T Pre<T>(string path) where T : Component { return Pre(path).GetComponent<T>(); }
    public static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }
}

// The prefabs a build would hold, registered for Resources.Load and PhotonNetwork.Instantiate.
public static partial class Prefabs
{
    // The 26 loot items in WeaponsAndItemsDepot order (GetRandomVirtualItems draws heals 0-2, guns 3-6 and wearables 9-25):
    // name, count or ammo, flag; wearables: hp, atk%, reload%, accuracy%, crit%, critDamage%, defence%, move%, view%, skill, skill value.
    static readonly object[][] items =
    {
        new object[] { GameItemName.Medkit, 1, FlagType.Heart },
        new object[] { GameItemName.Bandage, 2, FlagType.Heart },
        new object[] { GameItemName.EnergyDrink, 1, FlagType.Heart },
        new object[] { GameItemName.Shotgun, 20, FlagType.Shotgun },
        new object[] { GameItemName.AK47, 60, FlagType.AK47 },
        new object[] { GameItemName.GatlingGun, 200, FlagType.MachineGun },
        new object[] { GameItemName.RPG, 4, FlagType.RPG },
        new object[] { GameItemName.Pistol, 36, FlagType.UnknownPoint },
        new object[] { GameItemName.Grenade, 3, FlagType.Grenade },
        new object[] { GameItemName.Lv1_Cap, 1, FlagType.UnknownPoint, 0, 0, 0, 0, 0, 0, 5, 0, 0, SkillType.None, 0 },
        new object[] { GameItemName.Lv2_Cap, 1, FlagType.UnknownPoint, 0, 0, 0, 0, 0, 0, 10, 0, 0, SkillType.None, 0 },
        new object[] { GameItemName.Lv3_Cap, 1, FlagType.UnknownPoint, 0, 0, 0, 0, 0, 0, 15, 0, 0, SkillType.None, 0 },
        new object[] { GameItemName.Lv1_Clothing, 1, FlagType.UnknownPoint, 20, 0, 0, 0, 0, 0, 5, 0, 0, SkillType.None, 0 },
        new object[] { GameItemName.Lv2_Clothing, 1, FlagType.UnknownPoint, 40, 0, 0, 0, 0, 0, 10, 0, 0, SkillType.None, 0 },
        new object[] { GameItemName.Lv3_Clothing, 1, FlagType.UnknownPoint, 60, 0, 0, 0, 0, 0, 15, 0, 0, SkillType.None, 0 },
        new object[] { GameItemName.Lv1_Shoes, 1, FlagType.UnknownPoint, 0, 0, 0, 0, 0, 0, 0, 10, 0, SkillType.None, 0 },
        new object[] { GameItemName.Lv2_Shoes, 1, FlagType.UnknownPoint, 0, 0, 0, 0, 0, 0, 0, 20, 0, SkillType.None, 0 },
        new object[] { GameItemName.Lv3_Shoes, 1, FlagType.UnknownPoint, 0, 0, 0, 0, 0, 0, 0, 30, 0, SkillType.None, 0 },
        new object[] { GameItemName.ArmourPiercingBullets, 1, FlagType.UnknownPoint, 0, 20, 0, 0, 0, 0, 0, 0, 0, SkillType.None, 0 },
        new object[] { GameItemName.ElectricShockBullets, 1, FlagType.UnknownPoint, 0, 0, 0, 0, 0, 0, 0, 0, 0, SkillType.Ice, 20 },
        new object[] { GameItemName.MercuryBullets, 1, FlagType.UnknownPoint, 0, 0, 0, 0, 0, 0, 0, 0, 0, SkillType.Poison, 2 },
        new object[] { GameItemName.GunGrip, 1, FlagType.UnknownPoint, 0, 0, 0, 20, 0, 0, 0, 0, 0, SkillType.None, 0 },
        new object[] { GameItemName.GunSight, 1, FlagType.UnknownPoint, 0, 0, 0, 10, 10, 30, 0, 0, 0, SkillType.None, 0 },
        new object[] { GameItemName.GunStock, 1, FlagType.UnknownPoint, 0, 0, 20, 10, 0, 0, 0, 0, 0, SkillType.None, 0 },
        new object[] { GameItemName.TacticalGloves, 1, FlagType.UnknownPoint, 0, 0, 10, 10, 5, 0, 0, 0, 0, SkillType.None, 0 },
        new object[] { GameItemName.Telescope, 1, FlagType.UnknownPoint, 0, 0, 0, 0, 0, 0, 0, 0, 40, SkillType.None, 0 },
    };
    /// <summary>
    /// Builds a new array on each read from column 0 of items, so index i names row i (ItemOrder[3]
    /// is Shotgun), and a caller can change its copy without touching the table.
    /// </summary>
    public static GameItemName[] ItemOrder
    {
        get { var a = new GameItemName[items.Length]; for (int i = 0; i < a.Length; i++) a[i] = (GameItemName)items[i][0]; return a; }
    }

    // Weapons: item, range, accuracy (degrees of spread), magazine, shot interval, reload time, damage, bullet speed.
    static readonly object[][] weapons =
    {
        new object[] { GameItemName.Pistol, 40, 3f, 12, 0.4f, 1.5f, 8, 150f },
        new object[] { GameItemName.Shotgun, 25, 10f, 5, 0.9f, 2.5f, 7, 120f },
        new object[] { GameItemName.AK47, 50, 4f, 30, 0.6f, 2.5f, 9, 150f },
        new object[] { GameItemName.GatlingGun, 45, 6f, 100, 0.1f, 5f, 5, 150f },
        new object[] { GameItemName.RPG, 60, 1f, 1, 1.5f, 3f, 60, 90f },
        new object[] { GameItemName.Grenade, 30, 0f, 1, 1.5f, 1f, 70, 30f },
    };

    /// <summary>
    /// This order registers AreaDamage before Rocket and Grenade, Grenade before Weapon_Grenade,
    /// ItemDescriptionUI and Fx_ItemBeHit before the items, and Fx_Fire and Fx_StoneDust before the
    /// cars and scenery, all of which fetch those prefabs by name through Bits.Pre.
    /// </summary>
    public static void Register()
    {
        Effects();
        Interface();
        Projectiles();
        foreach (object[] w in weapons) Weapon(w);
        foreach (object[] i in items) Item(i);
        HumanPrefab();
        Cars();
        MapPieces();
    }

    static void Effects()
    {
        // name, ParticleControl type (-1: none), seconds before recycling
        object[][] fx =
        {
            new object[] { "Fx_Spark", ParticleType.Spark, 1 }, new object[] { "Fx_BulletSmoke", ParticleType.BulletSmoke, 1 },
            new object[] { "Fx_Explosion", ParticleType.Explosion, 2 }, new object[] { "Fx_TreeParticle", ParticleType.Tree, 2 },
            new object[] { "Fx_RocketSmoke", ParticleType.RocketSmoke, 1 }, new object[] { "Fx_SprayOfWater", ParticleType.SprayOfWater, 2 },
            new object[] { "Fx_ItemBeHit", ParticleType.ItemBeHitParticle, 1 },
        };
        // A foreach variable is fresh on each pass, so each lambda captures its own row f; a
        // builder that runs later still reads its own name, particle type and duration.
        foreach (object[] f in fx)
            Engine.Prefab((string)f[0], p => { p.Add<ParticleSystem>(); p.Add<ParticleControl>("particleType", f[1], "duration", f[2]); });
        Engine.Prefab("Fx_Fire", p => p.Add<ParticleSystem>());
        Engine.Prefab("Fx_StoneDust", p => p.Add<ParticleSystem>());
        // The name is built outside the lambda, so the shared for variable i is not captured;
        // Cloud1 and Cloud2 differ only in name and move the same way.
        for (int i = 1; i <= 2; i++)
            Engine.Prefab("Cloud" + i, p => { Bits.Mesh(Bits.Go("Model", p)); p.Add<Cloud>("moveDirection", Bits.V(1, 0, 0.5f)); });
    }

    static void Interface()
    {
        Engine.Prefab("HpUI", p =>
        {
            // HpRoot floats 5 units above the pivot, and Slider2 is offset 0.01 along z from
            // Slider1.
            GameObject root = Bits.Go("HpRoot", p, 0, 5, 0), s1 = Bits.Go("Slider1", root), s2 = Bits.Go("Slider2", root, 0, 0, 0.01f);
            // Slider1 is drawn green and Slider2 dark red; both sprites and the name label are
            // children of HpRoot.
            p.Add<HpUI>("hpRoot", root.transform, "slider1", s1.transform, "slider2", s2.transform,
                "hp1_SpriteRenderer", s1.Add<SpriteRenderer>("color", new Color(0, 1, 0)), "hp2_SpriteRenderer", s2.Add<SpriteRenderer>("color", new Color(0.5f, 0, 0)),
                "name_UILabel", Kit.Label("Name", root, "", false));
        });
        Engine.Prefab("HpChangeValueText", p => p.Add<HpChangeValueText>("textMeshPro", p.Add<TMPro.TextMeshPro>()));
        Engine.Prefab("FlagUI", p =>
        {
            // The tween scales from 1.5 times over 0.3 s.
            TweenScale ts = p.Add<TweenScale>("from", Vector3.one * 1.5f, "duration", 0.3f);
            // It starts disabled, so it does not play on its own when the prefab is spawned.
            ts.enabled = false;
            p.Add<FlagUI>("uiSprite", Kit.Sprite("Icon", p, "Arrow"), "arrow_uiSprite", Kit.Sprite("Arrow", p, "Arrow"), "flagUI_TweenScale", ts, "showSound", Kit.Clip("flagShow"));
        });
        Engine.Prefab("ItemDescriptionUI", p => p.Add<ItemDescriptionUI>("uiLabel", Kit.Label("Label", p)));
        Engine.Prefab("BroadcastMessage", p => p.Add<UILabel>());
        // The player and teammate signs share one component and differ only in sprite colour,
        // yellow against blue.
        Engine.Prefab("MiniMap_Sign_Player", p => { p.Add<MiniMap_Sign_Player>(); p.Add<SpriteRenderer>("color", new Color(1, 1, 0)); });
        Engine.Prefab("MiniMap_Sign_Teammate", p => { p.Add<MiniMap_Sign_Player>(); p.Add<SpriteRenderer>("color", new Color(0.2f, 0.45f, 0.85f)); });
    }

    static void Projectiles()
    {
        // A trigger sphere of radius 6 on the bullet layer; Rocket and Grenade each load this
        // prefab as their areaDamage.
        Engine.Prefab("AreaDamage", p => { p.layer = Bits.BulletL; Bits.Sphere(p, 6, true); p.Add<AreaDamage>(); });
        Engine.Prefab("Bullet", p =>
        {
            p.tag = "Bullet"; p.layer = Bits.BulletL;
            // With gravity off, forces from gravity do not bend the bullet's path.
            p.Add<Rigidbody>("useGravity", false, "mass", 0.05f);
            Bits.Sphere(p, 0.2f, true);
            Bits.Mesh(Bits.Go("Model", p));
            p.Add<Bullet>("moveSpeed", 90, "duration", 2, "hitCarSound", Kit.Clip("hitCar"), "hitHumanSound", Kit.Clip("hitHuman"));
        });
        Engine.Prefab("Rocket", p =>
        {
            p.tag = "Rocket"; p.layer = Bits.BulletL;
            p.Add<Rigidbody>("useGravity", false, "mass", 1f);
            Bits.Sphere(p, 0.3f, true);
            Bits.Mesh(Bits.Go("Model", p));
            p.Add<Rocket>("moveSpeed", 70, "duration", 2, "areaDamage", Bits.Pre("AreaDamage"), "explisionSound", Kit.Clip("explosion"));
        });
        Engine.Prefab("Grenade", p =>
        {
            p.tag = "Grenade"; p.layer = Bits.BulletL;
            // Unlike the bullet and rocket, this keeps gravity on, and drag 0.5 slows it.
            p.Add<Rigidbody>("mass", 0.4f, "drag", 0.5f);
            // The solid 0.2 sphere lets the grenade collide with the world, while the larger 0.5
            // trigger added next reports overlaps.
            Bits.Sphere(p, 0.2f);
            Bits.Sphere(p, 0.5f, true);
            // The sound trigger starts inactive and tagged SoundTrigger, with its own 0.3 trigger
            // sphere; Grenade receives the object itself.
            GameObject crash = Bits.Go("CrashAudioTrigger", p, active: false, tag: "SoundTrigger");
            Bits.Sphere(crash, 0.3f, true);
            crash.Add<CrashAudioTrigger>("crash", Kit.Clip("grenadeBounce"));
            // whiteTexture1 is a new 4 by 4 texture named "white"; the glow particles and the
            // model are children built inline here.
            p.Add<Grenade>("moveSpeed", 18, "duration", 3, "areaDamage", Bits.Pre("AreaDamage"), "crashAudioTrigger", crash,
                "particleSystem", Bits.Fx("Glow", p), "explisionSound", Kit.Clip("explosion"), "myMeshRenderer", Bits.Mesh(Bits.Go("Model", p)),
                "whiteTexture1", new Texture2D(4, 4) { name = "white" });
        });
    }

    static void Weapon(object[] w)
    {
        var item = (GameItemName)w[0];
        // The prefab name is Weapon_ plus the enum name: the AK47 row gives Weapon_AK47 with range
        // 50, spread 4, magazine 30, interval 0.6, reload 2.5, damage 9 and bullet speed 150, and
        // its fire clip is fireAK47.
        Engine.Prefab("Weapon_" + item, p =>
        {
            // The model sits 0.3 forward and the fire point 0.8 forward; the flash and smoke
            // particles hang under FireEffect at the fire point.
            MeshRenderer model = Bits.Mesh(Bits.Go("Model", p, 0, 0, 0.3f));
            GameObject firePoint = Bits.Go("FirePoint", p, 0, 0, 0.8f);
            GameObject flash = Bits.Go("FireEffect", firePoint);
            Bits.Fx("Flash", flash);
            Bits.Fx("Smoke", flash);
            p.Add<WeaponAudio>("fire", Kit.Clip("fire" + item), "dryFire", Kit.Clip("dryFire"), "clipOut", Kit.Clip("clipOut"), "clipIn", Kit.Clip("clipIn"),
                "slidePull", Kit.Clip("slidePull"), "slideRelease", Kit.Clip("slideRelease"), "chain", Kit.Clip("chain"));
            // Columns 1 to 7 pass by index in the order of the weapons table's comment. Only the
            // Grenade row gets a grenadePrefab; every other weapon gets null.
            p.Add<Weapon>("gameItemName", item, "range", w[1], "accuracy", w[2], "ammunitionQuantityPerBandolier", w[3], "shotInterval", w[4],
                "reloadingTime", w[5], "damage", w[6], "bulletSpeed", w[7], "firePoint", firePoint.transform, "myMeshRenderers", new[] { model },
                "fireEffect", flash.Add<FireEffect>(), "grenadePrefab", item == GameItemName.Grenade ? Bits.Pre("Grenade") : null);
        });
    }

    static void Item(object[] d)
    {
        var name = (GameItemName)d[0];
        // The prefab is named by the enum's text, for example Medkit or Lv2_Cap.
        Engine.Prefab(name.ToString(), p =>
        {
            p.tag = "Item"; p.layer = Bits.ItemL;
            // The layer is set on the line above, so this model inherits layer 12, 0.3 above the
            // pivot.
            GameObject model = Bits.Go("Model", p, 0, 0.3f, 0);
            Bits.Mesh(model);
            // Two position tweens on the model, one to and one from (0, 0.3, 0); both are disabled
            // at build time.
            TweenPosition t1 = model.Add<TweenPosition>("to", Bits.V(0, 0.3f, 0)), t2 = model.Add<TweenPosition>("from", Bits.V(0, 0.3f, 0));
            t1.enabled = t2.enabled = false;
            // Only wearable rows carry the eleven extra columns, so Length > 3 picks rows 9 to 25,
            // and the heals, guns and grenades get no Equipment. Column 13 becomes damage only for
            // Poison and slowDonwPercent only for Ice: MercuryBullets gives damage 2,
            // ElectricShockBullets gives slow 20, and the rest get 0 for both.
            if (d.Length > 3)
                p.Add<Equipment>("gameItemName", name, "base_hp", d[3], "base_weaponAtkPercent", d[4], "base_weaponReloadSpeedPercent", d[5],
                    "base_weaponAccuracyPercent", d[6], "base_crit", d[7], "base_critDamage", d[8], "base_defensePercent", d[9],
                    "base_moveSpeedPercent", d[10], "base_viewPercent", d[11],
                    "skillProprety", new SkillProprety { skillType = (SkillType)d[12], damage = (SkillType)d[12] == SkillType.Poison ? (int)d[13] : 0, slowDonwPercent = (SkillType)d[12] == SkillType.Ice ? (int)d[13] : 0 });
            p.Add<ItemDescription>("itemDescriptionUI", Bits.Pre<ItemDescriptionUI>("ItemDescriptionUI"));
            // itemCountOrAmmo is column 1 unboxed, for example 2 for Bandage or 200 for
            // GatlingGun. The 1.5 cube trigger is centred at 0.75, so it spans y 0 to 1.5 from the
            // pivot.
            p.Add<GameItem>("gameItemName", name, "gameBackpackItemInfo", new GameBackpackItemInfo { gameItemName = name, itemCountOrAmmo = (int)d[1] },
                "flagType", d[2], "beHitEffect", Bits.Pre("Fx_ItemBeHit"), "beHitSound", Kit.Clip("itemHit"), "_tweenPosition1", t1, "_tweenPosition2", t2,
                "boxCollider", Bits.Box(p, Bits.V(1.5f, 1.5f, 1.5f), Bits.V(0, 0.75f, 0), true), "gameItemEffects", new[] { model.Add<GameItemEffect>() });
        });
    }

    static void HumanPrefab()
    {
        Engine.Prefab("Human", h =>
        {
            // The layer is set first, so Bodys, Model, Hand, BodyCollider and Voice, all made
            // without a layer, land on 8.
            h.layer = Bits.HumanL;
            h.Add<PhotonView>().synchronization = ViewSynchronization.UnreliableOnChange;
            // A kinematic body with gravity off is not moved by physics forces.
            Rigidbody rig = h.Add<Rigidbody>("isKinematic", true, "useGravity", false, "mass", 70f);
            h.Add<CharacterController>("center", Bits.V(0, 1, 0), "radius", 0.4f, "height", 2f);
            // The foot capsule covers the bottom metre, y 0 to 1, inside the 2 high controller
            // centred at y 1.
            CapsuleCollider foot = h.Add<CapsuleCollider>("center", Bits.V(0, 0.5f, 0), "radius", 0.3f, "height", 1f);

            GameObject bodys = Bits.Go("Bodys", h);
            Bits.Mesh(Bits.Go("Model", bodys, 0, 1, 0));
            GameObject hand = Bits.Go("Hand", bodys, 0.3f, 1.2f, 0.4f);
            // The solid body box stays on layer 8 through Bodys, while the larger trigger box goes
            // on layer 16; both carry the HumanBody tag.
            BoxCollider bodyCollider = Bits.Box(Bits.Go("BodyCollider", bodys, tag: "HumanBody"), Bits.V(0.8f, 1.8f, 0.6f), Bits.V(0, 0.9f, 0));
            BoxCollider bodyTrigger = Bits.Box(Bits.Go("BodyTrigger", h, layer: Bits.HitL, tag: "HumanBody"), Bits.V(1, 2, 1), Bits.V(0, 1, 0), true);
            // The core trigger is on layer 10, tagged Human, with radius 0.5 at height 1.
            GameObject core = Bits.Go("CoreTrigger", h, 0, 1, 0, Bits.Core, "Human");
            Bits.Sphere(core, 0.5f, true);

            // The fire control object starts inactive, with its aim sprite and aim ray also
            // inactive; its trigger sphere of radius 60 is built inline in the Add call below.
            GameObject fire = Bits.Go("FireControlSystem", h, 0, 1, 0, Bits.FireControl, active: false);
            GameObject aim = Bits.Go("AimUISprite", fire, active: false);
            aim.Add<SpriteRenderer>("color", new Color(1, 0, 0));
            GameObject ray = Bits.Go("WeaponAimRay", fire, active: false);
            Bits.Mesh(ray);
            // HumanControl is added before the fire control system because that system takes it as
            // a field.
            HumanControl control = h.Add<HumanControl>("body", bodys.transform, "moveSpeed", 8f);
            HumanFireControlSystem fcs = fire.Add<HumanFireControlSystem>("sphereCollider", Bits.Sphere(fire, 60, true), "body", bodys.transform,
                "hand", hand.transform, "humanControl", control, "aimUISprite", aim.transform, "weaponAimRay", ray.Add<WeaponAimRay>("_material", Bits.Mat("AimRay")));

            // The action trigger is inactive, with radius 3 on layer 14.
            GameObject action = Bits.Go("ActionTrigger", h, 0, 1, 0, Bits.Action, active: false);
            Bits.Sphere(action, 3, true);
            GameObject voice = Bits.Go("Voice", h, 0, 1.6f, 0);
            // spatialBlend 1 makes the voice source fully 3D, and playOnAwake is off.
            HumanPhotonVoice hpv = voice.Add<HumanPhotonVoice>("photonVoiceRecorder", voice.Add<PhotonVoiceRecorder>(), "photonVoiceSpeaker", voice.Add<PhotonVoiceSpeaker>(),
                "audioSource", voice.Add<AudioSource>("playOnAwake", false, "spatialBlend", 1f));

            h.Add<HumanProperty>();
            h.Add<HumanStatus>();
            // Four empty weapon slots, three heal slots fixed in Medkit, Bandage, EnergyDrink
            // order, and six equipment slots that start null.
            h.Add<Backpack>("humanFireControlSystem", fcs,
                "gameBackpackItemInfos_Weapon", new[] { new GameBackpackItemInfo(), new GameBackpackItemInfo(), new GameBackpackItemInfo(), new GameBackpackItemInfo() },
                "gameBackpackItemInfos_Heal", new[] { new GameBackpackItemInfo { gameItemName = GameItemName.Medkit }, new GameBackpackItemInfo { gameItemName = GameItemName.Bandage },
                    new GameBackpackItemInfo { gameItemName = GameItemName.EnergyDrink } },
                "equipments", new Equipment[6]);
            h.Add<HumanAudio>("getItem", Kit.Clip("getItem"), "getWeapon", Kit.Clip("getWeapon"), "footsteps", Kit.Clip("footsteps"), "fellIntoWater", Kit.Clip("fellIntoWater"));
            h.Add<HumanUIs>("hpUIHeight", 3f);
            // The HumanActionTrigger component is created inside this call's arguments.
            h.Add<Human>("humanFireControlSystem", fcs, "coreTrigger", core.transform, "myRig", rig, "myFootCollider", foot, "myBodyCollider", bodyCollider,
                "myBodyTrigger", bodyTrigger, "bodys", bodys, "humanActionTrigger", action.Add<HumanActionTrigger>(), "humanPhotonVoice", hpv);
            // Links the trigger back to Human, which exists only once the line above has run, so
            // this link cannot be passed when the trigger is added.
            action.GetComponent<HumanActionTrigger>().human = h.GetComponent<Human>();
            h.Add<NetworkHuman>();
            h.Add<HumanRoofTrigger>();
        });
    }
}
