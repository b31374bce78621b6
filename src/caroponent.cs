/*
 * Drives a four-wheel car from an on-screen joystick and brake and reverse buttons through
 * WheelColliders. Start lowers the center of mass and sets suspension and friction on each
 * collider. Each Update derives steer and forward from the joystick, applies torque to the rear
 * wheels and steers the front ones. It then spins and lowers the wheel meshes and spawns or moves
 * skid objects through zaves. steer, forward and motor are static, so all instances share them.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class caroponent : MonoBehaviour
{
    public WheelCollider rearWheel1;
    public WheelCollider rearWheel2;
    public WheelCollider frontWheel1;
    public WheelCollider frontWheel2;
    public Transform wheelFL;
    public Transform wheelFR;
    public Transform wheelRL;
    public Transform wheelRR;
    public Transform arena;
    public Transform camerapoint;
    public GameObject skidprefab;
    public float suspensionDamper;
    public float suspensionSpringFront;
    public float suspensionSpringRear;
    public float suspensionRange;
    public float suspensionPosition;
    public float wheelmass;
    public float wheelsideextreme;
    public float wheelfwextreme;
    /// <summary>
    /// Compared against the integer squared speed, so 350 caps at about 18.7 units/s.
    /// </summary>
    public int speed_max;
    /// <summary>
    /// Also the scale for the joystick-derived steer and motor values; torque is
    /// motor_max*motor/steer_max.
    /// </summary>
    public int steer_max;
    public int motor_max;
    public int brake_max;
    public int steerSpeed;
    /// <summary>
    /// Y of the rigidbody's center of mass, set in Start and reapplied in Update.
    /// </summary>
    public float teziste;
    public Joystick joystick;
    public bool buttonbrake;
    public bool buttonreverse;
    [NonSerialized]
    public static int steer;
    [NonSerialized]
    public static int forward;
    [NonSerialized]
    public static int motor;
    private int back;
    private bool brakeRelease;
    private int brake;
    private bool reverse;
    /// <summary>
    /// Truncated squared speed, refreshed every Update.
    /// </summary>
    private int speed;
    /// <summary>
    /// Per wheel slot (0 RL, 1 RR, 2 FL, 3 FR): the number in the name of the current skid object,
    /// and whether that wheel is skidding now.
    /// </summary>
    private Array skid;
    private Array skidactive;

    static caroponent()
    {
    }

    public caroponent()
    {
        suspensionDamper = 50;
        suspensionSpringFront = 18500;
        suspensionSpringRear = 9000;
        suspensionRange = 0.1f;
        suspensionPosition = 0.5f;
        wheelmass = 0.5f;
        wheelsideextreme = 300;
        wheelfwextreme = 3000;
        speed_max = 350;
        steer_max = 10;
        motor_max = 40;
        brake_max = 100;
        steerSpeed = 20;
        teziste = -0.2f;
        skid = new Array(new object[] { string.Empty, string.Empty, string.Empty, string.Empty });
        skidactive = new Array(new object[] { false, false, false, false });
    }

    public virtual void Start()
    {
        rigidbody.centerOfMass = new Vector3(0, teziste, 0);
        SetupWheel(frontWheel1, true);
        SetupWheel(frontWheel2, true);
        SetupWheel(rearWheel1, false);
        SetupWheel(rearWheel2, false);
    }

    public virtual void Update()
    {
        float unsteerStep;
        unsteerStep = 1.1f;
        speed = (int)rigidbody.velocity.sqrMagnitude;
        steer = (int)(-Input.GetAxis("Horizontal"));
        float steerX;
        // Lerp clamps its t, so steerX runs from 0 to steer_max as |x| goes from 0 to 1.
        steerX = Mathf.Lerp(0, steer_max, Mathf.Abs(joystick.position.x));
        float steerY;
        steerY = Mathf.Lerp(0, steer_max, joystick.position.y);
        // Values under 1 become 1, so the division below never divides by zero; y = 0.5 with
        // steer_max 10 keeps 5.
        if (!(steerY >= 1))
            steerY = 1;
        steer = (int)(steerX / steerY);
        // Any ratio under 1.1 truncates to 1, making the log term below zero.
        if (!(steer >= 1.1f))
            steer = (int)unsteerStep;
        // Half of signed x times log base 1.1 of min(steer, steer_max), plus half of x*steerX,
        // truncated. At x=1, y=0: 24.16/2 + 10/2 ≈ 17.
        steer = (int)(Mathf.Clamp(joystick.position.x, -1, 1) * Mathf.Log(Mathf.Min(steer, steer_max), 1.1f) / 2 + Mathf.Clamp(joystick.position.x, -1, 1) * steerX / 2);
        // Joystick magnitude scaled and capped at steer_max; x=1, y=0 gives 10.
        forward = (int)Mathf.Min(Mathf.Sqrt(steerX * steerX + steerY * steerY), steer_max);
        if (speed > speed_max)
            forward = 0;
        if (buttonreverse)
            motor = -steer_max;
        else
            motor = forward;
        // Braking lowers rear friction through SetupBrake and cuts drive; releasing restores it
        // every frame.
        if (buttonbrake)
        {
            SetupBrake(rearWheel1, true);
            SetupBrake(rearWheel2, true);
            motor = 0;
            brake = 1;
        }
        else
        {
            SetupBrake(rearWheel1, false);
            SetupBrake(rearWheel2, false);
            brake = 0;
        }
        // Integer arithmetic: motor 5 gives 40*5/10 = 20, and full reverse gives -40.
        rearWheel1.motorTorque = motor_max * motor / steer_max;
        rearWheel2.motorTorque = motor_max * motor / steer_max;
        rearWheel1.brakeTorque = brake_max * brake;
        rearWheel2.brakeTorque = brake_max * brake;
        // Zero steer returns the front wheels straight. Otherwise the center of mass shifts
        // sideways against the steer while moving, with steer 5 of 10 giving x = -0.3.
        if (steer == 0 && frontWheel1.steerAngle != 0)
            frontWheel1.steerAngle = steer;
        else
        {
            if (speed == 0)
                rigidbody.centerOfMass = new Vector3(0, teziste, 0);
            else
                rigidbody.centerOfMass = new Vector3(-steer / (float)steer_max * 0.6f, teziste, 0);
            frontWheel1.steerAngle = steer;
        }
        frontWheel2.steerAngle = frontWheel1.steerAngle;
        float direction;
        // Wheel meshes get the steer angle plus 180 degrees about y.
        direction = frontWheel1.steerAngle + 180;
        Vector3 directionL;
        directionL = wheelFL.localEulerAngles;
        directionL.y = direction;
        wheelFL.localEulerAngles = directionL;
        float directionR;
        directionR = frontWheel2.steerAngle + 180;
        Vector3 anglesR;
        anglesR = wheelFR.localEulerAngles;
        anglesR.y = directionR;
        wheelFR.localEulerAngles = anglesR;
        // rpm*6 degrees per second equals rpm*360/60, one turn per revolution.
        wheelFR.Rotate(0, 0, frontWheel2.rpm * -6 * Time.deltaTime);
        wheelFL.Rotate(0, 0, frontWheel1.rpm * -6 * Time.deltaTime);
        wheelRR.Rotate(0, 0, rearWheel2.rpm * -6 * Time.deltaTime);
        wheelRL.Rotate(0, 0, rearWheel1.rpm * -6 * Time.deltaTime);
        // The ids pick each wheel's skid slot.
        zaves(rearWheel1, wheelRL, 0, false);
        zaves(rearWheel2, wheelRR, 1, false);
        zaves(frontWheel1, wheelFL, 2, true);
        zaves(frontWheel2, wheelFR, 3, true);
    }

    public virtual void zaves(WheelCollider collider, Transform wheelTransform, int id, bool front)
    {
        WheelHit hit;
        hit = new WheelHit();
        Vector3 lp;
        lp = wheelTransform.localPosition;
        GameObject skidd;
        if (collider.GetGroundHit(out hit))
        {
            // On the ground, the mesh drops by how far the wheel center sits above the hit point
            // beyond the radius: 0.5 above with radius 0.4 lowers it by 0.1.
            lp.y = lp.y - (Vector3.Dot(wheelTransform.position - hit.point, transform.up) - collider.radius);
            // && binds tighter, so a skid starts on sideways slip above 4, or on a braking rear
            // wheel.
            if (Mathf.Abs(hit.sidewaysSlip) > 4 || brake == 1 && !front)
            {
                skidd = null;
                // An active slot reuses its skid object by name and moves it under the wheel.
                if (Boo.Lang.Runtime.RuntimeServices.ToBool(skidactive[id]))
                {
                    skidd = GameObject.Find(Boo.Lang.Runtime.RuntimeServices.op_Addition("skid", skid[id]));
                    skidd.transform.position = wheelTransform.position;
                }
                else
                {
                    // A new skid spawns at y -5 and is named from the shared general.skidcount,
                    // which is then incremented, so names differ across cars.
                    skidd = (GameObject)UnityEngine.Object.Instantiate(skidprefab, new Vector3(0, -5, 0), transform.rotation);
                    skidd.name = Boo.Lang.Runtime.RuntimeServices.op_Addition("skid", general.skidcount);
                    skid[id] = general.skidcount;
                    general.skidcount++;
                    skidactive[id] = true;
                }
            }
            else
                skidactive[id] = false;
        }
        else
            skidactive[id] = false;
        // Only y is written back; in the air lp.y is the unchanged local y.
        Vector3 wheelPos;
        wheelPos = wheelTransform.localPosition;
        wheelPos.y = lp.y;
        wheelTransform.localPosition = wheelPos;
    }

    /// <summary>
    /// Sets damper, travel and target, then friction extremum at full and asymptote at half (300
    /// gives 150), mass, and the front or rear spring. JointSpring and WheelFrictionCurve are
    /// structs, so each is copied, edited and assigned back.
    /// </summary>
    public virtual void SetupWheel(WheelCollider wheelCollider, bool isFrontWheel)
    {
        float SusDamper;
        SusDamper = suspensionDamper;
        JointSpring sus;
        sus = wheelCollider.suspensionSpring;
        sus.damper = SusDamper;
        wheelCollider.suspensionSpring = sus;
        wheelCollider.suspensionDistance = suspensionRange;
        float SusPositionY;
        SusPositionY = suspensionPosition;
        JointSpring susPosition;
        susPosition = wheelCollider.suspensionSpring;
        susPosition.targetPosition = SusPositionY;
        wheelCollider.suspensionSpring = susPosition;
        float SusFriSide;
        SusFriSide = wheelsideextreme;
        WheelFrictionCurve Sfriction;
        Sfriction = wheelCollider.sidewaysFriction;
        Sfriction.extremumValue = SusFriSide;
        wheelCollider.sidewaysFriction = Sfriction;
        float SusFriSideS;
        SusFriSideS = wheelsideextreme / 2;
        WheelFrictionCurve SfrictionS;
        SfrictionS = wheelCollider.sidewaysFriction;
        SfrictionS.asymptoteValue = SusFriSideS;
        wheelCollider.sidewaysFriction = SfrictionS;
        float SusFriFw;
        SusFriFw = wheelfwextreme;
        WheelFrictionCurve SfrictionF;
        SfrictionF = wheelCollider.forwardFriction;
        SfrictionF.extremumValue = SusFriFw;
        wheelCollider.forwardFriction = SfrictionF;
        float SusFriFwS;
        SusFriFwS = wheelfwextreme / 2;
        WheelFrictionCurve SfrictionFS;
        SfrictionFS = wheelCollider.forwardFriction;
        SfrictionFS.asymptoteValue = SusFriFwS;
        wheelCollider.forwardFriction = SfrictionFS;
        wheelCollider.mass = wheelmass;
        if (isFrontWheel)
        {
            float SusSPrint;
            SusSPrint = suspensionSpringFront;
            JointSpring susC;
            susC = wheelCollider.suspensionSpring;
            susC.spring = SusSPrint;
            wheelCollider.suspensionSpring = susC;
        }
        else
        {
            float SusSPrintr;
            SusSPrintr = suspensionSpringRear;
            JointSpring susR;
            susR = wheelCollider.suspensionSpring;
            susR.spring = SusSPrintr;
            wheelCollider.suspensionSpring = susR;
        }
    }

    /// <summary>
    /// Enabling cuts sideways friction to 1/4 and 1/8 and forward friction to 1/4 for both values
    /// (75, 37.5, 750, 750 with defaults). Disabling restores SetupWheel's values.
    /// </summary>
    public virtual void SetupBrake(WheelCollider wheelCollider, bool turnon)
    {
        if (turnon)
        {
            float SusFriSide;
            SusFriSide = wheelsideextreme / 4;
            WheelFrictionCurve Sfriction;
            Sfriction = wheelCollider.sidewaysFriction;
            Sfriction.extremumValue = SusFriSide;
            wheelCollider.sidewaysFriction = Sfriction;
            float SusFriSideS;
            SusFriSideS = wheelsideextreme / 8;
            WheelFrictionCurve SfrictionS;
            SfrictionS = wheelCollider.sidewaysFriction;
            SfrictionS.asymptoteValue = SusFriSideS;
            wheelCollider.sidewaysFriction = SfrictionS;
            float SusFriFw;
            SusFriFw = wheelfwextreme / 4;
            WheelFrictionCurve SfrictionF;
            SfrictionF = wheelCollider.forwardFriction;
            SfrictionF.extremumValue = SusFriFw;
            wheelCollider.forwardFriction = SfrictionF;
            float SusFriFwS;
            SusFriFwS = wheelfwextreme / 4;
            WheelFrictionCurve SfrictionFS;
            SfrictionFS = wheelCollider.forwardFriction;
            SfrictionFS.asymptoteValue = SusFriFwS;
            wheelCollider.forwardFriction = SfrictionFS;
        }
        else
        {
            float SusFriSide;
            SusFriSide = wheelsideextreme;
            WheelFrictionCurve Sfriction;
            Sfriction = wheelCollider.sidewaysFriction;
            Sfriction.extremumValue = SusFriSide;
            wheelCollider.sidewaysFriction = Sfriction;
            float SusFriSideS;
            SusFriSideS = wheelsideextreme / 2;
            WheelFrictionCurve SfrictionS;
            SfrictionS = wheelCollider.sidewaysFriction;
            SfrictionS.asymptoteValue = SusFriSideS;
            wheelCollider.sidewaysFriction = SfrictionS;
            float SusFriFw;
            SusFriFw = wheelfwextreme;
            WheelFrictionCurve SfrictionF;
            SfrictionF = wheelCollider.forwardFriction;
            SfrictionF.extremumValue = SusFriFw;
            wheelCollider.forwardFriction = SfrictionF;
            float SusFriFwS;
            SusFriFwS = wheelfwextreme / 2;
            WheelFrictionCurve SfrictionFS;
            SfrictionFS = wheelCollider.forwardFriction;
            SfrictionFS.asymptoteValue = SusFriFwS;
            wheelCollider.forwardFriction = SfrictionFS;
        }
    }

    public virtual void OnGUI()
    {
        // Reloads the scene named "game".
        if (GUI.Button(new Rect(10, 100, 200, 40), "Restart"))
            Application.LoadLevel("game");
    }

    public virtual void Main()
    {
    }
}
