using UnityEngine;
using System;

[System.Serializable]
public class carcontrol : MonoBehaviour {

	public bool computer; //Компьютерный
	public bool staticcar; // статическая статистика для меню
	public string nameofcar=""; //Имя автомобиля
	public int price=5000; //Цена
	public int[] ParamMotor; //Параметры тяги
	public int[] ParamSpeed_max; //Параметры максимума оборотов
	public int[] ParamDamage_max; // Параметры максимума урона(прочности)
	public int[] ParamBrake_max; // Параметры максимума торможения
	public Material[] ParamColors;//Массив покрасок автомобиля

	public Prefabsgroup prefabs;
	private GameObject detonationprefab; //Префаб взрыва. Приватный
	private GameObject fireprefab; //Префаб огня. Приватный
	private GameObject detwheelprefab; //Префаб колеса. Приватный
	private GameObject addpoints; //Префаб добавок. Приватный

	public surfacewheel defsurface; //По умолчанию поверхность с параметрами. Класс surfacewheel
	public surfacewheel[] surfacewheels; // Массив поверхностей со параметрами колес. Класс
	
	
	
	private WheelCollider[] wheelcoll; // Массив коллайдеров колес
	private Transform[] wheeltrans; //Массив трансформов с координатами колес
	
	//задаем переменные звуков
	public AudioSource soundengine; //Звук двигателя. AudioSource. Юнити
	public AudioSource soundskid; //Звук скольжения. AudioSource. Юнити
	
	//задаем переменные стёкол
	public Material glass; //Стекла. Юнити
	public Material glassbroken; //Треснувшие стекла. Юнити
	public Material burnedmaterial; //Сгоревшая краска. Юнити

	

	//задаем переменные пара

	private GameObject steamobject; // Только оболочка, пустая
	private ParticleEmitter steam; //Префаб частиц. Юнити 
	private bool isglassbroken; //Вкл/выкл эффект треснувших стекол
	public int maxdamagesteam = 10; // максимальное число частиц при разрыве выхлопной трубы
	
	

	public float suspensionDamper = 50; //Амортизатор
	public float suspensionRange = .1f; //Радиус амортизатора
	public float suspensionSpring = 4000; // амортизирующая пружина
	
	object suspensionSpringFront; // суспензия спереди
	object suspensionSpringRear; //суспензия сзади
	private float suspensionPosition = 0.1f; //Позиция суспензии
		
	
	// характеристики колес
	public float wheelmass = .5f; //масса колеса
	public float wheelsidestiff = 300; // боковая упругость колес
	public float wheelfwstiff = 3000; //упругость колес при резком старте
	
	
	// Здесь всякие вычисления
	public int speed_max = 350;
	public int steer_max = 10;
	public int motor_max = 40;
	public int brake_max = 100;
	public int steerSpeed = 30;
	public int damage_max = 300;
	
	
	private float teziste = -0.25f;
	public float tezistex = -0.25f;

	
	// Джойстики
	private Joystick buttonleft;
	private Joystick buttonright;
	private Joystick buttonbrake;
	private Joystick buttonreverse;
	private Joystick buttonaccelerate;
	
	
	private GameObject cameraobject;
	private GameObject damagesteam;
	private GUIText playerpoints;
	
	public float steer;
	
	private float laststeer;
	
	
	public float forward;
	
	
	
	public bool isbrake; // включение тормоза. true/false
	// toggle button
	public bool isreverse; // есть ли обратная передача. true/false
	// toggle button
	
	public float motor;
	
	public int speed;
	
	public float staytime;
	public bool isstay; // машина не двигается. true / false
	
	public int points; // очки игрока
	
	
	private int back;
	
	private int brake;

	
	public GameObject[] skid; // Префабы следа колес 
	public UnityScript.Lang.Array skidactive = new UnityScript.Lang.Array(false,false,false,false); // Активен ли след под колесом. true/false для каждого колеса
	
	// если машину ранят, переменные ниже включаются. Модифицируются при столкновении
	public bool detonated; // машина уничтожена
	public float damage; //кол-во урона машины
	
	public GUIText label;
	
	public float minPitch = 0.3f;
	public int maxPitch = 3;
	private float curPitch=0.5f;
	
	public int wheeleffect = 5;
	private int wheeleffectactual;
	private float stifftime=0.5f;
		
	
	public virtual void  Start (){
		detonationprefab = prefabs.detonationprefab; // задаем префаб взрыва по умолчанию
		fireprefab = prefabs.fireprefab; // задаем префаб огня по умолчанию
		detwheelprefab = prefabs.detwheelprefab; // задаем префаб колес по умолчанию
		addpoints = prefabs.addpoints; // задаем префаб добавки очков по умолчанию
		
		suspensionSpringFront = suspensionSpring; // амортизация передних колес
		suspensionSpringRear = suspensionSpring/1.4f; //амортизация зад них колес
		
		
		wheeleffectactual = wheeleffect;
		
		wheelcoll = new WheelCollider[4]; // заполняем массив колеса
		wheelcoll[0] = (WheelCollider)transform.Find("wheelscolliders/fl").GetComponent(typeof(WheelCollider));
		wheelcoll[1] = (WheelCollider)transform.Find("wheelscolliders/fr").GetComponent(typeof(WheelCollider));
		wheelcoll[2] = (WheelCollider)transform.Find("wheelscolliders/rl").GetComponent(typeof(WheelCollider));
		wheelcoll[3] = (WheelCollider)transform.Find("wheelscolliders/rr").GetComponent(typeof(WheelCollider));
		
		
		wheeltrans = new Transform[4]; //заполняем массив трансформ координат
		wheeltrans[0] = transform.Find("wheels/fl");
		wheeltrans[1] = transform.Find("wheels/fr");
		wheeltrans[2] = transform.Find("wheels/rl");
		wheeltrans[3] = transform.Find("wheels/rr");
		
		
		surfacewheels = new surfacewheel[4]; // массив свойств колес
		surfacewheels[0] = new surfacewheel();
		surfacewheels[1] = new surfacewheel();
		surfacewheels[2] = new surfacewheel();
		surfacewheels[3] = new surfacewheel();
		
		
		skid = new GameObject[4];
		
		
		rigidbody.centerOfMass = new Vector3(tezistex, teziste, 0); //задаем центр тяжести
		
		SetupWheel(wheelcoll[0], true, 0); // отправляем переднюю колею в нужную функцию
		SetupWheel(wheelcoll[1], true, 1); // отправляем переднюю колею в нужную функцию
		SetupWheel(wheelcoll[2], false, 2); // отправляем заднюю колею в нужную функцию
		SetupWheel(wheelcoll[3], false, 3); // отправляем заднюю колею в нужную функцию
		
		
		steamobject = transform.Find("steam").gameObject; // создаем объект пара и обращаемся к нему
		GameObject newSteamEmitter = (GameObject)Instantiate(defsurface.steam, steamobject.transform.position, steamobject.transform.rotation);
		newSteamEmitter.transform.parent = steamobject.transform; //обновляем позицию э.м.и. при смене
		steam = (ParticleEmitter)newSteamEmitter.GetComponent(typeof(ParticleEmitter)); //обновляем с новым значением
		
		
		//задаем кнопки
		
		if (GameObject.Find("/controls")) {
		buttonreverse = (Joystick)GameObject.Find("/controls/reverse").GetComponent("Joystick");
		buttonbrake = (Joystick)GameObject.Find("/controls/brake").GetComponent("Joystick");
		buttonaccelerate = (Joystick)GameObject.Find("/controls/accelerate").GetComponent("Joystick");
		buttonleft = (Joystick)GameObject.Find("/controls/left").GetComponent("Joystick");
		buttonright = (Joystick)GameObject.Find("/controls/right").GetComponent("Joystick");
		}
		
		if (GameObject.Find("/gui")) playerpoints = (GUIText)GameObject.Find ("/gui/points").GetComponent(typeof(GUIText));
				
		cameraobject = GameObject.Find("Main Camera");
		
		damagesteam = transform.Find("damagesteam").gameObject; //обращаемся к пару при столкновении
		
		
		if(transform.parent.name=="player") computer = false; else computer = true; //если родитель - игрок, то машина не компьютерная
		
		if(transform.parent.name=="menucar") staticcar = true; // если это статистическая машина, строим так-же, но физика меняется
		
		
		if (!computer) { 
			GameObject damageobj = GameObject.Find("/controls/damage");
			float posx = -(damage/damage_max)*damageobj.guiTexture.pixelInset.width+Screen.width;
			Rect newpix = damageobj.guiTexture.pixelInset;
			newpix.x = posx;
			damageobj.guiTexture.pixelInset = newpix;
		}
	}
	
	public virtual void Update (){ //На каждый фрейм
		
		if (!buttonleft && !computer && !staticcar) {
		buttonreverse = (Joystick)GameObject.Find("/controls/reverse").GetComponent("Joystick");
		buttonbrake = (Joystick)GameObject.Find("/controls/brake").GetComponent("Joystick");
		buttonaccelerate = (Joystick)GameObject.Find("/controls/accelerate").GetComponent("Joystick");
		buttonleft = (Joystick)GameObject.Find("/controls/left").GetComponent("Joystick");
		buttonright = (Joystick)GameObject.Find("/controls/right").GetComponent("Joystick");
		}		
		
		stifftime-=Time.deltaTime;
		if (stifftime<0) {
			SetupBrake(wheelcoll[0], false, 0, 5);
			SetupBrake(wheelcoll[1], false, 1, 5);
			SetupBrake(wheelcoll[2], false, 2, 5);
			SetupBrake(wheelcoll[3], false, 3, 5);
		}
		
		if (!detonated) { //условия срабатывания, если машина не сломана
		
		setsound();
		
		speed = (int)rigidbody.velocity.sqrMagnitude;
		
		int startspeed = 8000; //скорость отойдя за которую, сцепление машины условно обнуляется, что мешает вращению
		
		if (!computer && !staticcar){
		if (Input.GetKey ("right") || buttonright.IsFingerDown() || Input.GetKey(KeyCode.D))
		{	//в первом условии машина поворачивает вправо для игрока, нажимая клавишу "вправо"
			
			if (Mathf.Abs(steer)*speed<startspeed) steer = laststeer + (steerSpeed*Time.deltaTime); //увеличивает постепенно угол поворота
			if (!(steer>=0))steer = 0; // чтобы не было бесконечного угла
			if ((steer > steer_max)) steer =  steer_max;
		}
		else if (Input.GetKey ("left") || buttonleft.IsFingerDown() || Input.GetKey(KeyCode.A))
		{
			if (Mathf.Abs(steer)*speed<startspeed) steer = laststeer - (steerSpeed*Time.deltaTime); // те же условия
			if (!(steer<=0)) steer = 0; 
			if ((steer <-steer_max)) steer = -steer_max;
		}
		else {
			if (!(steer<=0)) steer = Mathf.Max(0, laststeer-(2*steerSpeed*Time.deltaTime)); //если не нажимали ни на какие клавиши,угол медленно обнуляется
			else steer = Mathf.Min(0, laststeer + (2*steerSpeed*Time.deltaTime));
		}
		
		laststeer = steer;
		
		if (buttonaccelerate.IsFingerDown() || Input.GetKey("up") || Input.GetKey(KeyCode.W)) 
		{
			if (speed < 250) forward = motor_max;else
			forward = (0.5f*motor_max)*(1-(speed/speed_max)); // если нажата клавиша вперёд, то тяга максиумальная
			forward = motor_max;
		}else forward = 0; //иначе тяга обнуляется
		
		if (buttonbrake.IsFingerDown() || Input.GetKey(KeyCode.Space)) isbrake = true; else isbrake = false; //если нажаты клавиши тормоза
		
		if (buttonreverse.IsFingerDown() || Input.GetKey("down") || Input.GetKey(KeyCode.S)) isreverse = true; else isreverse = false; // если нажаты клавиши заднего хода
		}
		
		//Движение назад
		if (isreverse) { // изменяем motor на максимальное значение.Если нажата клавиша заднего хода, то мы едем назад с максимальной скоростью
			motor = -motor_max;
			var dir = Vector3.Angle(rigidbody.velocity, transform.rotation * Vector3.left); //Вычисляем вектор поворота
			if (dir > 150 && speed > speed_max*0.25f){ //если движение задним ходом с этим векто
				
				motor = 0; // Убираем мотор(едем по инерции)
				print ("dir"+dir);
			}
		}else motor = forward;
		
		
		if (speed > speed_max && !isreverse) motor = 0; //если мы переехали максимальную скорость, то убираем мощность мотора(только для передней передачи)
		
		
		if (isbrake) {
			SetupBrake(wheelcoll[0], true, 0, 0.2f); 
			SetupBrake(wheelcoll[1], true, 1, 0.2f);
			SetupBrake(wheelcoll[2], true, 2, 1);
			SetupBrake(wheelcoll[3], true, 3, 1);
			//Если мы включили тормоз, то у каждого колеса убирается трение так, что она едет по инеции
			motor = 0; // убираем мощность мотора, что оставлять его включенным
			brake = 1; // возможность тормозить = true(если есть trail of colour)
		}else if (brake == 1) brake = 0; // если тормоз отпущен, сбрасываем флаг торможения
		
		
		if (staticcar){ // если статическая машина(в меню)
		SetupBrake(wheelcoll[2], false, 2, 1); //включем колеса, чтобы они не разъезжались и были стабильны
		SetupBrake(wheelcoll[3], false, 3, 1);
		wheelcoll[2].brakeTorque = 100;
		wheelcoll[3].brakeTorque = 100;
		wheelcoll[0].brakeTorque = 100;
		wheelcoll[1].brakeTorque = 100;
		var k = wheelfwstiff*surfacewheels[2].stiff*10;
		var w = wheelcoll[2].forwardFriction;
		w.stiffness = k;
		wheelcoll[2].forwardFriction = w;
		k = wheelfwstiff*surfacewheels[3].stiff*10;
		w = wheelcoll[3].forwardFriction;
		w.stiffness = k;
		wheelcoll[3].forwardFriction = w;
		soundengine.pitch = 0; //выключаем звук двигателя(так лучше)
		}
		
		wheelcoll[0].motorTorque = motor; // Получаем моторный угол для передней оси
		wheelcoll[1].motorTorque = motor; // Получаем моторный угол для передней оси
		wheelcoll[2].brakeTorque = brake_max*brake; // Передачи задней кары обнуляется при включении "тормоза"
		wheelcoll[3].brakeTorque = brake_max*brake; //
		
		if (steer==0) {
			wheelcoll[0].steerAngle = steer; //единственное колесо, которое подлежит повороту
			rigidbody.centerOfMass = new Vector3(tezistex, teziste, 0); //сброс центра тяжести по указанным координатам
		}else{
			rigidbody.centerOfMass = new Vector3(tezistex, teziste, -rigidbody.angularVelocity.y*0.07f); 
			// смещение по z пропорционально скорости угла поврота
			// чтоб машина имела наклон при повороте
			wheelcoll[0].steerAngle = steer; 
		}
		
		wheelcoll[1].steerAngle = wheelcoll[0].steerAngle; //одна ось вращения трансформации
		
		
		
		var angle = wheelcoll[0].steerAngle + 180;
		var localAngles = wheeltrans[0].localEulerAngles; localAngles.y= angle;
		wheeltrans[0].localEulerAngles = localAngles;
		//Работаем с колесом, которое управляет рулем
		
		angle = wheelcoll[1].steerAngle + 180;
		localAngles = wheeltrans[1].localEulerAngles; localAngles.y = angle;
		wheeltrans[1].localEulerAngles = localAngles;
		//Работаем с колесом, которое управляет рулем
		
		zaves (wheelcoll[0], wheeltrans[0], 0, true);
		zaves (wheelcoll[1], wheeltrans[1], 1, true);
		zaves (wheelcoll[2], wheeltrans[2], 2, false);
		zaves (wheelcoll[3], wheeltrans[3], 3, false);
	}
	}
	
		/// <param name="collider">Поворот колеса </param>
		/// <param name="wheelTransform">координаты колеса</param>
		/// <param name="id">Идентификатор колеса</param>
	public virtual void zaves (WheelCollider collider , Transform wheelTransform, int id, bool front){
		
		wheelTransform.Rotate(0,0, collider.rpm * -6 * Time.deltaTime); // вращение колеса с учетом rpm
		
		var hit = new WheelHit();
		var wheelpos = wheelTransform.localPosition; // реальные координаты колеса в пространстве
		
		if (collider.GetGroundHit(out hit)) {
			//если касаемся земли(поверхности) колесом
			if(hit.collider.GetComponent(typeof(surface))){ // функция getcomponent проверяет на наличие переменной требуемого типа
				// на поверхности(Обьекте, который мы касаемся)
				if (((surface)hit.collider.GetComponent(typeof(surface))).surfacename != surfacewheels[id].name){
					// если новая поверхность не соответствует предыдущей
					var surf = (surface)hit.collider.GetComponent(typeof(surface));
					surfacewheels[id].name = surf.surfacename; //обновление имени поверхности
					surfacewheels[id].skid = surf.skid; // след
					surfacewheels[id].steam = surf.steam; // пар
					surfacewheels[id].stiff = surf.stiff; // упругость
					surfacewheels[id].sound = surf.sound; // звук соответствующий поверхности
					surfacewheels[id].effectlevel = surf.effectlevel; // эффекты колес
					
					soundskid.audio.clip = surf.sound;
					soundskid.Play(); // меняем и проигрываем звук надлежащий поверхности, по которой проехали
					SetupWheel(wheelcoll[id], front, id); // апдейт упругосги
					Destroy(steam.gameObject,0); //прерываем и убиваем пар
					GameObject newSteamEmitter = (GameObject)Instantiate(surfacewheels[id].steam, steamobject.transform.position, steamobject.transform.rotation);
					newSteamEmitter.transform.parent = steamobject.transform; //создаем и обновляем  пар
					steam = (ParticleEmitter)newSteamEmitter.GetComponent(typeof(ParticleEmitter));
					skidactive[id] = false;
				}
			}
		wheelpos.y = wheelpos.y - (Vector3.Dot(wheelTransform.position - hit.point , transform.up)-collider.radius);
		
		if ((Mathf.Abs(hit.sidewaysSlip) > surfacewheels[id].effectlevel || (brake == 1 && speed > 80)) && wheelTransform.position.y < 2) {
			//ресурс колеса(ограничении пробуксовки колес). Если колесо улетело выше 2, след не создается
			GameObject skidding = null;
				
			if ((bool)skidactive[id]) {
			//если мы еше в трейле, то обновляем трейл вместо создания нового
				skidding = skid[id];
				//тут происходит апдейт и следа и пара колеса
				skidding.transform.position = wheelTransform.position - new Vector3(0, 0.3f,0);
				steam.emit = true;
				soundskid.pitch = 1;
				if (wheeleffectactual > 0) soundskid.volume = Mathf.Lerp(soundskid.volume, 0, Time.deltaTime*1/2);
			}else{
				Destroy(skid[id]);
				skidding = (GameObject)Instantiate(surfacewheels[id].skid, wheelTransform.position - new Vector3(0, 0.3f,0), transform.rotation);
				skid[id] = skidding; // если объект вдруг исчез, создаем новый
				skidactive[id] = true;
				if (wheeleffectactual > 0) soundskid.volume = 0.4f + 0.4f * speed/speed_max;else soundskid.volume = 1;
			} 
			
		}else{
				skidactive[id] = false; // обнуляем, если след под колесом отсутствует
				steam.emit = false;
				soundskid.pitch = 0;
				}
		
		}else{ //если террэйн отрицательный
			skidactive[id] = false;  // обнуляем, если след под колесом отсутствует
			steam.emit = false;
			soundskid.Play();
			soundskid.pitch = 0;
		}
		
		
		var r =  wheelpos.y;
		var x = wheelTransform.localPosition;
		x.y=r;
		wheelTransform.localPosition = x;
		// обновление координат колес
		
	}

	// если коснулись земли, то задаем упругость колеса,
	// угол подвижности колеса,пружинность,амортизацию
	
	//Там где можно поменять параметры, цифры нужно умножить на скорость обновления, чтобы можно было использовать не мгновенно, а с задержкой
	
	//Чтобы выполнить произвольный, но схожий с поворотом поворот относительно оси локально выполнить умножение
	
	public virtual void  SetupWheel (WheelCollider wheelCollider, bool isFrontWheel, int id){
		var spring = wheelCollider.suspensionSpring;
		spring.damper = suspensionDamper;
		wheelCollider.suspensionSpring = spring;
		
		wheelCollider.suspensionDistance = suspensionRange;
		spring = wheelCollider.suspensionSpring;
		spring.targetPosition = suspensionPosition;
		wheelCollider.suspensionSpring = spring;
		
		var friction = wheelCollider.forwardFriction;
		friction.extremumValue = 0.8f; //точка внезапного скольжения
		wheelCollider.forwardFriction = friction;
		friction = wheelCollider.forwardFriction;
		friction.asymptoteValue =  1; //точка плавного скольжения
		wheelCollider.forwardFriction = friction;
		friction = wheelCollider.forwardFriction; //стабильность
		friction.stiffness = wheelfwstiff*surfacewheels[id].stiff;
		wheelCollider.forwardFriction = friction;
		wheelCollider.mass = wheelmass; // масса
		
		if (isFrontWheel){
			friction = wheelCollider.sidewaysFriction; //боковая упругость
			friction.stiffness = wheelsidestiff*surfacewheels[id].stiff*surfacewheels[id].stiff;
			wheelCollider.sidewaysFriction = friction;
			spring = wheelCollider.suspensionSpring;
			spring.spring = (float)suspensionSpringFront;
			wheelCollider.suspensionSpring = spring;
			friction = wheelCollider.sidewaysFriction; //точка внезапного скольжения по бокам
			friction.extremumValue = 1; //точка плавного скольжения
			wheelCollider.sidewaysFriction = friction;
			friction = wheelCollider.sidewaysFriction;
			friction.asymptoteValue = 0.4f;
			wheelCollider.sidewaysFriction = friction;
		}else{
			friction = wheelCollider.sidewaysFriction; // боковая упругость
			friction.stiffness = wheelsidestiff*surfacewheels[id].stiff*surfacewheels[id].stiff;
			wheelCollider.sidewaysFriction = friction;
			spring = wheelCollider.suspensionSpring;
			spring.spring = (float)suspensionSpringRear;
			wheelCollider.suspensionSpring = spring;
			friction = wheelCollider.sidewaysFriction; //точка внезапного скольжения по бокам
			friction.extremumValue = 0.7f; //точка плавного скольжения
			wheelCollider.sidewaysFriction = friction;
			friction = wheelCollider.sidewaysFriction;
			friction.asymptoteValue = 0.3f;
			wheelCollider.sidewaysFriction = friction;
		}
	}
	
	//настройка тормоза - резкая остановка
	
	public virtual void  SetupBrake (WheelCollider wheelCollider, bool turnon, int id , float k){
			if (!detonated){ //если машина еще не разбилась
			if (k == 0) k = 1; // множитель торможения(Задней оси)
			
			if (turnon){
				var friction = wheelCollider.sidewaysFriction;
				friction.stiffness = wheelsidestiff*surfacewheels[id].stiff*surfacewheels[id].stiff/10/k; //торможение = множитель упругости
				wheelCollider.sidewaysFriction = friction;
			}else{ // если тормоз выключен, то возвращаем упругость колес в значение" по умолчанию"
			var friction = wheelCollider.sidewaysFriction;
			friction.stiffness = Mathf.Lerp (wheelCollider.sidewaysFriction.stiffness, wheelsidestiff*surfacewheels[id].stiff*surfacewheels[id].stiff, 2*Time.deltaTime);
			wheelCollider.sidewaysFriction = friction;
			}
		}
	}
	
	//столкновения
	
	public virtual void  OnCollisionEnter (Collision collision){
		
		if(!staticcar){
		if (!computer) if (collision.relativeVelocity.magnitude > 10 && collision.gameObject.name != "terrain") { //легкие столкновения не учтиываются
		 print(collision.gameObject.name);
		 ((mycamera)cameraobject.
		 GetComponent(typeof(mycamera))
		 ).shake = true; //эффект тряски камеры при ударе 
		 ((mycamera)cameraobject.
		 GetComponent(typeof(mycamera))
		 ).shakeintensity = (int)collision.relativeVelocity.magnitude; //интенсивность зависит от силы соприкосновения
		}
		
		
		if (collision.gameObject.rigidbody){
			var speed2 = collision.gameObject.rigidbody.velocity.sqrMagnitude;
			if (speed != 0 || speed2 != 0){
			var bothspeed = speed2 / (speed + speed2); //получаем общий расчет по двум машинам                        
			var collisiondamage = bothspeed * collision.relativeVelocity.magnitude; //отталкиваемся от прочности + скорость машин
			//даем урон:
			var radar = (carcontrol)collision.gameObject.GetComponent(typeof(carcontrol));
			if (damage/damage_max <= 0.8f || (collisiondamage >= 5 && radar)) damage += (collisiondamage);
			if (radar && bothspeed > 0.5f && collisiondamage >= 5 && !detonated ){
			int temppoints = (int)collisiondamage; //если скорость машины со столкновением не = 0    
			if (damage > damage_max) temppoints += 50; //если заработали полный урон, суммируем+50
			radar.points+=temppoints; // итоговые очки игрока
			
				if (!radar.computer && addpoints) //даже если они не игрока
				{	
					GameObject eff = (GameObject)Instantiate(addpoints, new Vector3(0,0,30), transform.rotation);
					GUIText obj = (GUIText)eff.GetComponent(typeof(GUIText));
					//Создаем информацию о столкновении и итоговых баллах
					obj.text = "+ $"+temppoints;
					
					playerpoints.text = "$ "+radar.points; //обновляем информацию о очках игрока, которую он заработал
				}
			} 
			
			}
			
			
			if (!computer) {
			// Обновляем прочность машины(используем ее только для игрока)
			GameObject damageobj = GameObject.Find("/controls/damage");
			float posx = -(damage/damage_max)*damageobj.guiTexture.pixelInset.width+Screen.width;
			Rect newpix = damageobj.guiTexture.pixelInset;
			newpix.x = posx;
			damageobj.guiTexture.pixelInset = newpix;
			}
			if (damagesteam) damagesteam.particleEmitter.maxEmission = (damage/damage_max)*maxdamagesteam;
			//количество пара зависит от урона
		}
			if (damage > damage_max ) {
				damage = damage_max;
				steer = 0;
				motor = 0;
				forward = 0;
				if (Network.peerType == NetworkPeerType.Disconnected && !detonated) detonate(); //если урон конкретно разбидл машину, то отправляем в блок функции
			}
			if (damage > 0.2f * damage_max && !isglassbroken) brokeglass(); //если урон разбил стекла, они разбиваются
	}

	}
	
	public virtual void OnCollisionExit (Collision collision)
    {

    }

	public virtual void OnCollisionStay (Collision collision){ // Прилипание к препятствиям
	carcontrol radar = (carcontrol)collision.gameObject.GetComponent(typeof(carcontrol)); //
	if (radar) { // Если другая машина есть на пути, то наша машина немного подтормаживает
		//и едет как на абразиве. Если проехали, то машина снова становится юркой
			stifftime = 0.3f;
			SetupBrake (wheelcoll[0], true, 0, 20); 
			SetupBrake (wheelcoll[1], true, 1, 20);
			SetupBrake (wheelcoll[2], true, 2, 20);
			SetupBrake (wheelcoll[3], true, 3, 20);
		}
	}
	
	// пуле-стекла
	public virtual void  brokeglass (){
		
		Transform ceter = transform.Find("carosery");
		
		for(var i=0; i<ceter.renderer.materials.Length; i++){ //контроль материала машины
		if (ceter.renderer.materials[i].GetTexture("_MainTex") == glass.GetTexture("_MainTex")) {
		
		ceter.renderer.materials[i].SetTexture("_MainTex", glassbroken.GetTexture("_MainTex"));
		ceter.renderer.materials[i].SetFloat("_Damage", 1); // по очереди замененяем матриалы в массиве для достижения нужного эффекта
		}
		}
		
		isglassbroken = true; // испоьзуем эффект только раз
		}
	
	
	public virtual void  detonate (){
		//уничтожение машины.(взрыв)
		if (!detonated) {
			detonated = true;
			GameObject d = (GameObject)Instantiate(detonationprefab, transform.position, transform.rotation); 
			GameObject f = (GameObject)Instantiate(fireprefab, transform.position, transform.rotation); //выводим взрыв, в нужной позиции и угле+ огонь
			var sets = (carsettings)transform.parent.gameObject.GetComponent(typeof(carsettings)); //Подключаем резервный материал
			sets.burn(burnedmaterial);
			f.transform.parent = transform;
			for (int i=0; i<wheeltrans.Length; i++){
			GameObject wheel = (GameObject)Instantiate(detwheelprefab, wheeltrans[i].position, wheeltrans[i].rotation);
			wheel.rigidbody.velocity = wheeltrans[i].localPosition*5;
			Destroy(wheeltrans[i].gameObject); // создаем отлетающие колеса и удаляем исходные
			Destroy(wheelcoll[i].gameObject);
			}//ломаем колеса вне зависимости от кол-ва trasform, все равно они дочернии,  но отдельно управляемые
			
			
			Destroy(damagesteam); //убиваем пар
			
			Destroy(transform.Find("wheelscolliders").gameObject);
			
			Destroy(transform.Find("wheels").gameObject); //окончательная зачистка и выключение пара
			
			//убиваем остальные компоненты
			steam.emit = false;
		}
	}
	
	public virtual void  setsound (){
		//для эффекта скорости. Двигаем высоту тона. 
		//линейный параметр высоты тона двигателя
		var pitch = 0.5f*speed/speed_max+0.2f*Mathf.Clamp01(motor+(speed+20)/speed_max);
		curPitch = Mathf.Lerp(minPitch, maxPitch, pitch); // интервал от минимальной до максимальной
		

		if (!staticcar) soundengine.pitch = curPitch;
		}
 }
