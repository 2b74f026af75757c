/*
 * Builds the car prefabs from the cars table and the map's ground, water and scenery pieces,
 * registering each with Engine.Prefab under its name. Each car row feeds several components by
 * column index: CarInfo gets the store columns, Car the HP, and the Rigidbody and
 * SimpleCarController the mass, torque and top speed, so a column's position must match every
 * reader's index. The scenery and house colliders start at y = 0 on their pivot, and the ground
 * tops end there.
 */
using UnityEngine;

// Cars and map pieces.
public static partial class Prefabs
{
    // prefab, store name key, carNum, store hearts, seats, hit rate, stunt key, price (coins), price (cash), HP, mass, motor torque, max speed
    static readonly object[][] cars =
    {
        new object[] { "Car_Jeep", "Car_Jeep", 1, 3, 4, 60, "Stunt_None", 0, 0f, 500, 1200f, 2200f, 65f },
        new object[] { "Car_Buggy", "Car_Buggy", 2, 2, 2, 70, "Stunt_Speed", 0, 0f, 350, 800f, 1600f, 75f },
        new object[] { "Car_Truck", "Car_Truck", 3, 5, 4, 50, "Stunt_Armour", 800, 2.99f, 900, 2000f, 3600f, 60f },
    };
    /// <summary>
    /// Returns a fresh copy of column 0 on each read, in table order: Car_Jeep, Car_Buggy,
    /// Car_Truck.
    /// </summary>
    public static string[] CarNames { get { var a = new string[cars.Length]; for (int i = 0; i < a.Length; i++) a[i] = (string)cars[i][0]; return a; } }

    static void Cars()
    {
        // foreach gives each lambda its own row c, so a builder that runs later reads the right
        // car.
        foreach (object[] c in cars)
            Engine.Prefab((string)c[0], p =>
            {
                // Layer 23 is set first, so the body, wheels, seats and the other children made
                // without a layer inherit it.
                p.layer = Bits.CarL;
                p.Add<PhotonView>().synchronization = ViewSynchronization.Off;
                // Mass comes from column 10, for example 1200 for the Jeep.
                p.Add<Rigidbody>("mass", c[10], "drag", 0.05f, "angularDrag", 0.5f);
                Bits.Box(Bits.Go("Body", p, tag: "CarBody"), Bits.V(2.2f, 1.6f, 4.4f), Bits.V(0, 0.8f, 0));
                GameObject model = Bits.Go("BodyModel", p, 0, 0.8f, 0);
                Bits.Mesh(model);
                GameObject core = Bits.Go("CarCore", p, 0, 1, 0, Bits.Core, "Car");
                Bits.Sphere(core, 1.5f, true);

                var wheels = new Wheel[4];
                for (int i = 0; i < 4; i++)
                {
                    // Index i places the wheel: i < 2 puts it in front at z 1.4, otherwise at the
                    // rear at -1.4, and even i goes left at x -1, odd right at x 1. That gives 0
                    // FL, 1 FR, 2 RL and 3 RR, the order the axles below read.
                    GameObject w = Bits.Go("Wheel_" + (i < 2 ? "F" : "R") + (i % 2 == 0 ? "L" : "R"), p, i % 2 == 0 ? -1 : 1, 0.45f, i < 2 ? 1.4f : -1.4f);
                    GameObject wm = Bits.Go("Model", w);
                    Bits.Mesh(wm);
                    wheels[i] = w.Add<Wheel>("wheelCollider", w.Add<WheelCollider>("radius", 0.45f, "suspensionDistance", 0.3f), "wheelModel", wm.transform, "brakeSound", Kit.Clip("brake"));
                }

                // Seat count is column 4. Even seats sit left at x -0.5 and odd ones right; the
                // first two are at z 0.4 and the rest at -0.8. The Buggy's two seats are therefore
                // both front seats, and every seat from index 2 on takes one of the two rear
                // spots. Each get-off point is 2.5 out on its seat's side.
                int seatCount = (int)c[4];
                var seats = new CarSeatAndTurret[seatCount];
                for (int i = 0; i < seatCount; i++)
                {
                    GameObject seat = Bits.Go("Seat" + i, p, i % 2 == 0 ? -0.5f : 0.5f, 1.1f, i < 2 ? 0.4f : -0.8f);
                    seats[i] = new CarSeatAndTurret
                    {
                        index = i, isEmpty = true, seat = seat.transform, turret = Bits.Go("Turret", seat, 0, 0.4f, 0).transform,
                        getOffPoint = Bits.Go("GetOffPoint", p, i % 2 == 0 ? -2.5f : 2.5f, 0.1f, i < 2 ? 0.4f : -0.8f).transform,
                    };
                }

                // The main particles sit 2.3 behind the pivot, with Left and Right at x -0.6 and
                // 0.6; the loop clips are turbo0 to turbo2.
                GameObject turbo = Bits.Go("TurboEffect", p, 0, 0.6f, -2.3f);
                TurboEffect turboEffect = turbo.Add<TurboEffect>("mainTurboParticle", Bits.Fx("Main", turbo),
                    "turboParticles", new[] { Bits.Fx("Left", turbo, -0.6f), Bits.Fx("Right", turbo, 0.6f) }, "turboSounds", Bits.Clips("turbo", 3),
                    "turboStartSound", Kit.Clip("turboStart"), "turboSound", Kit.Clip("turboLoop"), "turboStopSound", Kit.Clip("turboStop"));

                // CarInfo's hp is column 3, the store hearts, not column 9; Car uses column 9 for
                // both maxHp and nowHp, so a new car starts full, for example 900 for Car_Truck.
                p.Add<CarInfo>("carName", c[1], "carNum", c[2], "hp", c[3], "maxPeople", c[4], "hitRate", c[5], "stunt", c[6], "money", c[7], "cash", c[8]);
                p.Add<Car>("flagType", FlagType.UnknownPoint, "carCore", core.transform, "ignitionPoint_Prefab", Bits.Pre("Fx_Fire"),
                    "ignitionPoint", Bits.Go("IgnitionPoint", p, 0, 1.2f, 1.6f).transform, "maxHp", c[9], "nowHp", c[9], "hitRate", c[5],
                    "checkFrontPoint", Bits.Go("CheckFrontPoint", p, 0, 0.8f, 2.6f).transform, "carSeatAndTurrets", seats);
                // The front axle steers with wheels 0 and 1, and the rear drives with 2 and 3;
                // torque and top speed come from columns 11 and 12.
                p.Add<SimpleCarController>("axleInfos", new[]
                    {
                        new AxleInfo { leftWheel = wheels[0], rightWheel = wheels[1], steering = true },
                        new AxleInfo { leftWheel = wheels[2], rightWheel = wheels[3], motor = true },
                    },
                    "maxMotorTorque", c[11], "maxBrakeTorque", 3000f, "maxSpeed", c[12], "downForce", 5000, "centerOfMass", Bits.V(0, 0.3f, 0), "turboEffect", turboEffect);
                p.Add<EasySuspension>();
                p.Add<CarAudio>("carEngineStart", Kit.Clip("engineStart"), "carEngine", Kit.Clip("engine"), "carBrake", Kit.Clip("brake"), "carCrash", Kit.Clip("crash"),
                    "carExplosion", Kit.Clip("explosion"), "getItem", Kit.Clip("getItem"), "getWeapon", Kit.Clip("getWeapon"), "breathe", Kit.Clip("breathe"),
                    "beenPoison", Kit.Clip("poison"), "fellIntoWater", Kit.Clip("fellIntoWater"), "bubbling", Kit.Clip("bubbling"));
                p.Add<CarUIs>("hpUIHeight", 4f);
                p.Add<NetworkCar>();
                p.Add<CarRigidbodyIsKinematicControl>("relativeVelocity", 2f);
                p.Add<CarPhysicsSimulationAnimation>("carBodyModel", model.transform);
            });
    }

    static void MapPieces()
    {
        // Ground: a unit slab whose top is at y = 0; the map scales it with localSize (x and z in metres).
        foreach (string g in new[] { "Lawn", "Desert", "road_square_mesh" })
            Engine.Prefab(g, p =>
            {
                // road_square_mesh is tagged Road, while Lawn and Desert take their own names as
                // tags.
                p.tag = g == "road_square_mesh" ? "Road" : g;
                p.layer = Bits.Ground;
                // A unit box centred at y -0.5 spans y -1 to 0, so its top face is at the pivot.
                Bits.Box(p, Vector3.one, Bits.V(0, -0.5f, 0));
                Bits.Mesh(p);
            });
        Engine.Prefab("hu", p =>
        {
            p.tag = "Water"; p.layer = Bits.WaterL;
            // The trigger spans y -3 to 1, and the surface mesh child sits at 0.05.
            Bits.Box(p, Bits.V(1, 4, 1), Bits.V(0, -1, 0), true);
            Bits.Mesh(Bits.Go("Surface", p, 0, 0.05f, 0));
            p.Add<Water>();
        });
        Engine.Prefab("QiPao", p =>
        {
            // QiPao is on the water layer too, with a 6 by 3 by 6 trigger centred on the pivot.
            p.tag = "QiPaoTrigger"; p.layer = Bits.WaterL;
            Bits.Box(p, Bits.V(6, 3, 6), Vector3.zero, true);
            p.Add<QiPao>("particleSystem", Bits.Fx("Bubbles", p));
        });
        // Breakable scenery: a trigger that notices car bodies, a solid trunk, a model to hide.
        foreach (string s in new[] { "Tree", "Cactus", "Stone" })
            Engine.Prefab(s, p =>
            {
                // Tree and Cactus count as plants; Stone uses the same Plant component with
                // isPlant false.
                bool plant = s != "Stone";
                GameObject model = Bits.Go("Model", p, 0, plant ? 2 : 0.6f, 0);
                Bits.Mesh(model);
                // The trigger spans y 0 to 4. The solid box is a 0.6 wide, 4 high trunk for plants
                // or a 1.6 by 1.2 block for Stone, and the crash clip is crash plus the name, for
                // example crashStone.
                p.Add<Plant>("model", model, "boxCollider", Bits.Box(p, Bits.V(2.5f, 4, 2.5f), Bits.V(0, 2, 0), true),
                    "boxCollider2", Bits.Box(p, plant ? Bits.V(0.6f, 4, 0.6f) : Bits.V(1.6f, 1.2f, 1.6f), Bits.V(0, plant ? 2 : 0.6f, 0)),
                    "crashSound", Kit.Clip("crash" + s), "particle", Bits.Pre("Fx_StoneDust"), "isPlant", plant);
            });
        // A house: its box (with the renderer RoofCheck hides) is on the building layer the roof and floor rays look for.
        foreach (string s in new[] { "House", "DesertHouse" })
            Engine.Prefab(s, p =>
            {
                // The block is centred at y 3 with a 6 high box, so the house spans y 0 to 6.
                GameObject block = Bits.Go("Block", p, 0, 3, 0, Bits.Building);
                Bits.Box(block, Bits.V(12, 6, 10), Vector3.zero);
                Bits.Mesh(block);
            });
    }
}
