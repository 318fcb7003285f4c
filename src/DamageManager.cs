using UnityEngine;
using UnityEngine.UI;

public class DamageManager : MonoBehaviour {

	public AudioClip[] HitSound;			//hit sounds
	public float HP = 100.0f;				//total HP

	public GameObject deadreplacement;		//airplane destroy model and replace with low polly model which explodes 
	public GameObject deadTruck;			//truck model deactivate
	public GameObject Effect;				//instantiate the low polly explode model
	private float HPmax;					//max HP

	public ParticleSystem OnFireParticle;	//fire particle
	public Image healthBarFiller;			//health bar image
	public GamePlayManager GameManager;		//game management script for funtioning of game level


	// Use this for initialization
	void Start () {
		HPmax = HP;
	}

	public void ApplyDamage(float damage, GameObject killer){
		// Hits are ignored once health has reached zero.
		if (HP <= 0)
			return;
		if (HitSound.Length > 0) {
			AudioSource.PlayClipAtPoint (HitSound [Random.Range (0, HitSound.Length)], transform.position);
		}
		HP -= damage;
		if (this.GetComponent<PlayerController> ()) {
			GameManager.JethealthBar ();				//player jet controller healthbar changes with hits
		}
		if (HP <= 0) {								//player HP zero then player dead
			// Set for any object reaching zero health, not only the player.
			GameConstants.reasonOfFailure = 1;
			if (this.gameObject.GetComponent<FlightOnDead> ())
				this.gameObject.GetComponent<FlightOnDead> ().OnDead (killer);
			if (GameConstants.currentLevel == 6) {
				deadreplacement.SetActive (true);			//fire the explosive plane model and hide the truck
				deadTruck.SetActive (false);
			}
			Dead ();
		}
	}

	void Dead(){
		if (Effect) {
			GameObject cp = Instantiate (Effect, transform.position, transform.rotation);
			// Debris keeps the object's velocity only when both it and the effect have a
			// Rigidbody, then gets a random spin; integer Range gives 10 to 199.
			if((GetComponent<Rigidbody>()) && cp.GetComponent<Rigidbody> ()){
				cp.GetComponent<Rigidbody> ().velocity = GetComponent<Rigidbody> ().velocity;					//model dead effect
				cp.GetComponent<Rigidbody> ().AddTorque(Random.rotation.eulerAngles * Random.Range(10,200));
			}
		}
		// Destroy comes last so the effect can still read this object's position and velocity.
		Destroy (this.gameObject);
	}
}
