/*
 * Runs a race between the player's car and the opponent cars, ranking four slots by damage. Start
 * replaces player and each opponent with its last child object and collects the waypoints; score
 * and finnish reach each car's carsettings through that child's parent. Every frame score reads
 * damage ratios, sorts the parallel names, damages and cars arrays, refreshes the standings labels
 * and calls finnish when the player or every opponent is wrecked. From two seconds after level
 * load, carhandler drives each slot's car toward a target chasing a waypoint loop.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class generalrace : MonoBehaviour
{
    /// <summary>
    /// Start swaps in its last child, which must hold carcontrol while the parent holds
    /// carsettings.
    /// </summary>
    public GameObject player;
    /// <summary>
    /// score puts these in slots 1 onward, so at most three fit the four-slot arrays.
    /// </summary>
    public GameObject[] oponents;
    public string[] names;
    /// <summary>
    /// Per slot, damage as a fraction of damage_max; 1 or more counts as wrecked.
    /// </summary>
    public float[] damages;
    [NonSerialized]
    public static int skidcount = 1;
    public GameObject[] cars;
    public GameObject[] points;
    public GameObject pointspack;
    /// <summary>
    /// Per-slot index into points of the waypoint aimed at; wraps to 0 after the last one.
    /// </summary>
    public int[] nextstep;
    public GameObject[] targets;
    private GUIText ranks;
    private GUIText ordering;
    private bool finnished;

    public generalrace() {
        this.names = new string[4];
        this.damages = new float[4];
        this.cars = new GameObject[4];
        this.nextstep = new int[4];
        this.targets = new GameObject[4];
    }

    public void Update() {
        this.score();
        if (!(Time.timeSinceLevelLoad <= 2)) {
            // Slots follow the order sort left in cars, while targets and nextstep stay indexed by
            // slot, so a car can pair with a different target once the ranking changes.
            this.carhandler(this.cars[0], this.targets[0], 0);
            this.carhandler(this.cars[1], this.targets[1], 1);
            this.carhandler(this.cars[2], this.targets[2], 2);
            this.carhandler(this.cars[3], this.targets[3], 3);
        }
    }

    public void Start() {
        // Appends each child of pointspack, so the waypoint loop follows hierarchy order.
        foreach (Transform point in this.pointspack.transform) {
            this.points = (GameObject[]) RuntimeServices.AddArrays(typeof(GameObject),
                (Array) this.points, (Array) new GameObject[1] { point.gameObject });
        }
        Screen.sleepTimeout = 0;
        foreach (Transform child in this.player.transform)
            this.player = child.gameObject;
        for (int index = 0; index < this.oponents.Length; ++index) {
            foreach (Transform child in this.oponents[index].transform)
                this.oponents[index] = child.gameObject;
        }
        // When the labels are missing, ranks and ordering stay null and score skips writing them.
        if (GameObject.Find("/gui/labels/ranks")) {
            this.ranks = (GUIText) GameObject.Find("/gui/labels/ranks").GetComponent("GUIText");
            this.ordering = (GUIText) GameObject.Find("/gui/labels/names").GetComponent("GUIText");
        }
    }

    public void score() {
        this.names[0] = ((carsettings) this.player.transform.parent.gameObject.GetComponent(typeof (carsettings))).rider;
        this.damages[0] = ((carcontrol) this.player.GetComponent(typeof(carcontrol))).damage / ((carcontrol) this.player.GetComponent(typeof(carcontrol))).damage_max;
        this.cars[0] = this.player;
        // Kept before sort, which can move the player out of slot 0.
        float playerdamage = this.damages[0];
        int index = 1;
        int wrecked = 0;
        for (int opponent = 0; opponent < this.oponents.Length; ++opponent) {
            GameObject car = this.oponents[opponent];
            this.names[index] = ((carsettings) car.transform.parent.gameObject.GetComponent(typeof (carsettings))).rider;
            this.cars[index] = car;
            this.damages[index] = ((carcontrol) car.GetComponent(typeof(carcontrol))).damage / ((carcontrol) car.GetComponent(typeof(carcontrol))).damage_max;
            if (!(this.damages[index] < 1))
                ++wrecked;
            ++index;
        }
        this.sort();
        // index ends one above the opponent count, so with three opponents all three must be
        // wrecked; with none the race finishes at once.
        if (playerdamage >= 1 || wrecked == index - 1)
            this.finnish();
        index = 0;
        string damagetext = string.Empty;
        string nametext = string.Empty;
        // Rows come out in ascending damage; the labels are rewritten each row and hold all four
        // lines after the loop.
        for (int row = 0; row < this.names.Length; ++row) {
            // Truncates toward zero, e.g. 0.257 gives 25%.
            int percent = (int) (this.damages[index] * 100);
            damagetext = damagetext + (percent + "% \n");
            nametext = nametext + (this.names[row] + "\n");
            if (this.ranks) {
                this.ranks.text = damagetext;
                this.ordering.text = nametext;
            }
            ++index;
        }
    }

    /// <summary>
    /// Bubble sort ascending by damage, moving names and cars with each swap; strict &gt; keeps
    /// equal damages in their current order.
    /// </summary>
    public void sort() {
        for (int i = 0; i < this.damages.Length; ++i) {
            for (int j = 0; j < this.damages.Length - i - 1; ++j) {
                if (this.damages[j] > this.damages[j + 1]) {
                    float tempdamage = this.damages[j];
                    this.damages[j] = this.damages[j + 1];
                    this.damages[j + 1] = tempdamage;
                    string tempname = this.names[j];
                    this.names[j] = this.names[j + 1];
                    this.names[j + 1] = tempname;
                    GameObject tempcar = this.cars[j];
                    this.cars[j] = this.cars[j + 1];
                    this.cars[j + 1] = tempcar;
                }
            }
        }
    }

    public void carhandler(GameObject car, GameObject target, int id) {
        carcontrol carcontrol = (carcontrol) car.GetComponent(typeof(carcontrol));
        int steerMax = carcontrol.steer_max;
        int speed = carcontrol.speed;
        // t = 30 * deltaTime / distance moves the target about 30 units per second; deltaTime 0.02
        // and distance 60 give t 0.01, a 0.6 unit step. Lerp clamps t at 1, so a closer target
        // lands on the waypoint.
        target.transform.position = Vector3.Lerp(target.transform.position, this.points[this.nextstep[id]].transform.position,
            30 * Time.deltaTime / Vector3.Distance(target.transform.position, this.points[this.nextstep[id]].transform.position));
        // The car, not the target, must come within 10 units to advance its slot's waypoint.
        if (Vector3.Distance(car.transform.position, this.points[this.nextstep[id]].transform.position) < 10) {
            ++this.nextstep[id];
            if (this.nextstep[id] == this.points.Length)
                this.nextstep[id] = 0;
        }
        if (car && carcontrol.computer && !(carcontrol.damage >= carcontrol.damage_max)) {
            Vector3 direction = target.transform.position - car.transform.position;
            // Debug line in the scene view only; it does not affect driving.
            Debug.DrawLine(car.transform.position,
                car.transform.position + Quaternion.AngleAxis(target.transform.rotation.y, Vector3.up) * new Vector3(10, 0, 0),
                Color.red);
            // Bearing from the +z axis minus the car's yaw less 90, wrapped into -180..180;
            // bearing -170 with yaw 270 gives -350, wrapped to 10.
            float angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
            float heading = car.transform.eulerAngles.y - 90;
            angle -= heading;
            if (angle > 180)
                angle -= 360f;
            if (angle < -180)
                angle += 360f;
            int motorMax = carcontrol.motor_max;
            // With steer_max 30 the car brakes on turns beyond 45 degrees while speed exceeds 200.
            if (Mathf.Abs(angle) > steerMax * 1.5f && speed > 200)
                carcontrol.isbrake = true;
            else
                carcontrol.isbrake = false;
            if (angle > steerMax)
                angle = steerMax;
            else if (angle < -steerMax)
                angle = -steerMax;
            if (speed == 0 && !carcontrol.isreverse)
                carcontrol.staytime += Time.deltaTime;
            // After 2 seconds stopped, the car reverses with mirrored steering, draining staytime;
            // negative forward keeps it reversing until staytime reaches 0.
            if (carcontrol.staytime > 2 || (carcontrol.forward < 0 && carcontrol.staytime > 0)) {
                carcontrol.isreverse = true;
                carcontrol.staytime -= Time.deltaTime;
                carcontrol.forward = -motorMax;
                carcontrol.steer = -angle;
            } else {
                carcontrol.isreverse = false;
                carcontrol.steer = angle;
                // Sharper turns cut throttle: steer_max 30, angle 10, motor_max 100 give 20 * 0.4
                // + 60 = 68.
                carcontrol.forward = (steerMax - Mathf.Abs(angle)) * 0.4f + motorMax * 0.6f;
            }
        }
    }

    public void finnish() {
        if (!this.finnished) {
            int position = 0;
            for (int index = 0; index < this.names.Length; ++index) {
                // Place is the player's 1-based slot after sort, least damage first; with
                // duplicate rider names the last match wins, with none it stays 0.
                if (this.names[index] == ((carsettings) this.player.transform.parent.gameObject.GetComponent(typeof(carsettings))).rider)
                    position = index + 1;
            }
            foreach (Transform child in GameObject.Find("/finnish").transform)
                child.gameObject.active = true;
            foreach (Transform child in GameObject.Find("/controls").transform)
                child.gameObject.active = false;
            foreach (Transform child in GameObject.Find("/gui").transform)
                child.gameObject.active = false;
            int demolition = ((carcontrol) this.player.GetComponent(typeof(carcontrol))).points;
            // 40 less per place: 1st earns 120, 4th earns 0.
            int bonus = (4 - position) * 40;
            int total = demolition + bonus;
            int seconds = (int) Time.timeSinceLevelLoad;
            string finnishnames = "Position:\n\nTime:\n\n\nDemolition score:\n\nPosition bonus:\n\n\nTotal:";
            string finnishtext = "                                            " + position + ". place\n\n" + seconds + "s\n\n\n$"
                + demolition + "\n\n+ $" + bonus + "\n\n\n$" + total + "\n";
            GUIText finnishtextob = (GUIText) GameObject.Find("/finnish/finnishtext").GetComponent(typeof(GUIText));
            finnishtextob.text = finnishtext;
            GUIText finnishnamesob = (GUIText) GameObject.Find("/finnish/finnishtextnames").GetComponent(typeof(GUIText));
            finnishnamesob.text = finnishnames;
            // GetInt gives 0 for an absent key, so the first award starts from 0.
            PlayerPrefs.SetInt("points", PlayerPrefs.GetInt("points") + total);
            this.finnished = true;
        }
    }

    public void OnGUI() {
    }
}
