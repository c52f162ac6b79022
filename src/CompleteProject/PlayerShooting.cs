using UnityEngine;
using UnityEngine.UI;


namespace CompleteProject
{
    public class PlayerShooting : MonoBehaviour
    {

        bool isGunOneShot;
        bool isGunThunder;
        public GameObject prefabThunder;
        public GameObject gunNormal;
        public GameObject gunSpecial;
        public GameObject gunUpSpeed;
        public GameObject gunThunder;
        public GameObject thunderRender;
        int indexGun;
        int ammorSpecial;
        int ammorUpSpeed;
        int ammorThunder = 3;


        Text ammorText;
        LevelManager level;

        public int damagePerShot = 20;                  // The damage inflicted by each bullet.
        public float timeBetweenBullets = 0.15f;        // The time between each shot.
        public float range = 100f;                      // The distance the gun can fire.

        float timer;                                    // A timer to determine when to fire.
        Ray shootRay;                                   // A ray from the gun end forwards.
        RaycastHit shootHit;                            // A raycast hit to get information about what was hit.
        int shootableMask;                              // A layer mask so the raycast only hits things on the shootable layer.
        ParticleSystem gunParticles;                    // Reference to the particle system.
        LineRenderer gunLine;                           // Reference to the line renderer.
        AudioSource gunAudio;                           // Reference to the audio source.
        AudioSource audioElectric;
        Light gunLight;                                 // Reference to the light component.
        float effectsDisplayTime = 0.2f;                // The proportion of the timeBetweenBullets that the effects will display for.

        float countTimeThunder;

        ParticleSystemRenderer partSystem;

        int backHomeMask;                              // A layer mask so the raycast only hits things on the GoHome layer.
        void Awake()
        {
            // These lookups need scene objects named AmmorText and LevelText with the matching
            // components, or Awake throws.
            ammorText = GameObject.Find("AmmorText").GetComponent<Text>();
            ammorText.text = "Normal gun: ***";
            level = GameObject.Find("LevelText").GetComponent<LevelManager>();
            // Create a layer mask for the Shootable layer.
            shootableMask = LayerMask.GetMask("Shootable");
            backHomeMask = LayerMask.GetMask("GoHome");


            // Set up the references.
            gunParticles = GetComponent<ParticleSystem>();
            gunLine = GetComponent<LineRenderer>();
            gunAudio = GetComponent<AudioSource>();
            gunLight = GetComponent<Light>();

            // The thunder beam is hidden at start because the normal gun (index 0) is the initial
            // weapon.
            thunderRender.SetActive(false);
            partSystem = thunderRender.GetComponent<ParticleSystemRenderer>();
            audioElectric = thunderRender.GetComponent<AudioSource>();
        }

        private void Start()
        {

            // The cursor is locked for play unless the pause manager has asked for it to be shown.
            if (PauseManager.showMouse)
            {
                Screen.lockCursor = false;
            }else {
                Screen.lockCursor = true;
            }
        }

        public void upSpeed(){
            // Each pickup adds 500 machine gun rounds. The counts have no upper limit.
            ammorUpSpeed += 500;
        }

        public void thunder(){
            // Each pickup adds one thunder strike. Thunder starts with 3.
            ammorThunder += 1;
        }

        public void getGunOneShot(){

            // Each pickup adds 20 shotgun shells.
            ammorSpecial += 20;

        }

        /// <summary>
        /// This cycles forward through 0 normal, 1 shotgun, 2 machine gun and 3 thunder, wrapping
        /// from 3 back to 0. Each case sets the fire delay, the mode flags and which gun model is
        /// visible.
        /// </summary>
        public void ServerChangeWeaponRight(){

            indexGun++;

            if (indexGun > 3)
            {
                indexGun = 0;
            }

            if (indexGun == 0)
            {          
                timeBetweenBullets = 0.1f;
                isGunOneShot = false;
                isGunThunder = false;
                thunderRender.SetActive(false);
                gunNormal.GetComponent<SkinnedMeshRenderer>().enabled = true;
                gunSpecial.GetComponent<SkinnedMeshRenderer>().enabled = false;
                // Child 0 of the special and speed-up guns holds the visible mesh that is toggled
                // for those weapons.
                gunSpecial.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                gunUpSpeed.GetComponent<SkinnedMeshRenderer>().enabled = false;
                gunUpSpeed.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                gunThunder.GetComponent<SkinnedMeshRenderer>().enabled = false;

            }else{

                if(indexGun == 1){
                    timeBetweenBullets = 0.3f;
                    // The shotgun sets isGunOneShot but leaves isGunThunder and thunderRender
                    // alone. The only path into it comes from index 0 or 2, where both are already
                    // cleared.
                    isGunOneShot = true;
                    gunNormal.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunUpSpeed.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunUpSpeed.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                    gunSpecial.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunSpecial.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
                    gunThunder.GetComponent<SkinnedMeshRenderer>().enabled = false;

                }else if(indexGun == 2){
                    timeBetweenBullets = 0.01f;
                    isGunOneShot = false;
                    isGunThunder = false;
                    thunderRender.SetActive(false);
                    gunNormal.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunSpecial.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunSpecial.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                    gunUpSpeed.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunUpSpeed.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
                    gunThunder.GetComponent<SkinnedMeshRenderer>().enabled = false;

                }else if(indexGun == 3){
                    // Thunder sets isGunThunder but does not clear isGunOneShot. Reaching index 3
                    // always goes through index 2 or index 0, which both clear it.
                    timeBetweenBullets = 0.01f;
                    isGunThunder = true;
                    thunderRender.SetActive(true);
                    gunNormal.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunSpecial.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunSpecial.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                    gunUpSpeed.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunUpSpeed.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                    gunThunder.GetComponent<SkinnedMeshRenderer>().enabled = true;

                }

            }


        }

        /// <summary>
        /// This mirrors ServerChangeWeaponRight but cycles backward, wrapping from 0 to 3. Any
        /// change to one method's per-gun settings must also be made in the other.
        /// </summary>
        public void ServerChangeWeaponLeft()
        {

            indexGun--;

            if (indexGun < 0)
            {
                indexGun = 3;
            }

            if (indexGun == 0)
            {          
                timeBetweenBullets = 0.1f;
                isGunOneShot = false;
                isGunThunder = false;
                thunderRender.SetActive(false);
                gunNormal.GetComponent<SkinnedMeshRenderer>().enabled = true;
                gunSpecial.GetComponent<SkinnedMeshRenderer>().enabled = false;
                gunSpecial.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                gunUpSpeed.GetComponent<SkinnedMeshRenderer>().enabled = false;
                gunUpSpeed.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                gunThunder.GetComponent<SkinnedMeshRenderer>().enabled = false;

            }else{

                // Going left from 2 to 1 leaves isGunThunder false, because index 2 cleared it.
                if(indexGun == 1){
                    timeBetweenBullets = 0.3f;
                    isGunOneShot = true;
                    gunNormal.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunUpSpeed.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunUpSpeed.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                    gunSpecial.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunSpecial.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
                    gunThunder.GetComponent<SkinnedMeshRenderer>().enabled = false;

                }else if(indexGun == 2){
                    timeBetweenBullets = 0.01f;
                    isGunOneShot = false;
                    isGunThunder = false;
                    thunderRender.SetActive(false);
                    gunNormal.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunSpecial.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunSpecial.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                    gunUpSpeed.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunUpSpeed.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
                    gunThunder.GetComponent<SkinnedMeshRenderer>().enabled = false;

                }else if(indexGun == 3){
                    timeBetweenBullets = 0.01f;
                    isGunThunder = true;
                    thunderRender.SetActive(true);
                    gunNormal.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunSpecial.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunSpecial.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                    gunUpSpeed.GetComponent<SkinnedMeshRenderer>().enabled = false;
                    gunUpSpeed.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                    gunThunder.GetComponent<SkinnedMeshRenderer>().enabled = true;
                
                }

            }


        }

        void Update()
        {
            // Add the time since Update was last called to the timer.
            timer += Time.deltaTime;

            if (Input.GetButtonDown("BtChangeWeapon"))
            {
                ServerChangeWeaponRight();

            }

            // The aim ray is rebuilt every frame from this object's position and forward
            // direction, so the gun fires wherever it points.
            shootRay.origin = transform.position;
            shootRay.direction = transform.forward;
            bool isShootEnemy = false;
            // Only objects on the Shootable layer count as targets; when nothing is hit, the
            // GoHome check below runs instead.
            if (Physics.Raycast(shootRay, out shootHit, range, shootableMask))
            {
                isShootEnemy = true;
                // An enemy in line stops the count to go home.
                level.hideCountDown();
                //check thunder
                if (isGunThunder)
                {
                    // In thunder mode, being on target is not enough to fire. The beam charges for
                    // one second of continuous aim, then fires once and restarts the charge.
                    isShootEnemy = false;
                    float distanceTime = Time.time - countTimeThunder;
                    // The beam length and the volume grow with the charge time. For example, after
                    // 0.5 s on target the length scale is 1.0 and the volume is 0.5.
                    partSystem.lengthScale = distanceTime * 2;
                    audioElectric.volume = distanceTime;
                    if (distanceTime > 1f)
                    {
                        countTimeThunder = Time.time;
                        isShootEnemy = true;

                    }



                }
                else
                {
                    // Time on target with another gun does not charge the thunder gun.
                    countTimeThunder = Time.time;
                }


            }
            else

            {
                // This second raycast only runs when no shootable object is in line. The countdown
                // shows while aiming at a GoHome object and is hidden otherwise.
                if (Physics.Raycast(shootRay, out shootHit, range, backHomeMask))
                {
                    level.showCountDown();
                }
                else
                {
                    level.hideCountDown();
                }
                // Looking away resets the charge, so the thunder charge never carries over from an
                // earlier target.
                countTimeThunder = Time.time;
                partSystem.lengthScale = 0.1f;
                audioElectric.volume = 0;
            }



            // If an enemy is in the line of fire and it's time to fire...
            if (isShootEnemy && timer >= timeBetweenBullets && Time.timeScale != 0)
            {
                // ... shoot the gun.



                Shoot();

            }

            // If the timer has exceeded the proportion of timeBetweenBullets that the effects should be displayed for...
            if (timer >= timeBetweenBullets * effectsDisplayTime)
            {
                // ... disable the effects.
                DisableEffects();


            }

            //show ammor

            if (indexGun == 0)
            {
                ammorText.text = "Normal gun: ***";
            }
            else if (indexGun == 1)
            {
                ammorText.text = "Shotgun: " + ammorSpecial;
            }
            else if (indexGun == 2)
            {
                ammorText.text = "Machine gun: " + ammorUpSpeed;

            }else if (indexGun == 3)
            {
                ammorText.text = "Thunder gun: " + ammorThunder;   
            }

        }

       

        public void DisableEffects()
        {
            // Disable the line renderer and the light.
            gunLine.enabled = false;
            gunLight.enabled = false;

       
        }

        void Shoot()
        {
            // Gun 0, the normal gun, has no ammo counter and never runs out.
            if (indexGun == 1)
            {
                //shotgun

                ammorSpecial--;
                if(ammorSpecial < 0 ){
                    ammorSpecial = 0;
                    level.showAmmorEmpty();
                    return;
                }

            }else if( indexGun == 2)
            {
                //machine gun
                ammorUpSpeed--;
                if (ammorUpSpeed < 0)
                {
                    ammorUpSpeed = 0;
                    level.showAmmorEmpty();
                    return;
                }

            }
            else if (indexGun == 3)
            {
                //thunder gun
                ammorThunder--;
                if (ammorThunder < 0)
                {
                    ammorThunder = 0;
                    level.showAmmorEmpty();
                    return;
                }

            }

            // Reset the timer.
            timer = 0f;
            // The thunder gun skips the muzzle audio, particles and line, because its visual is
            // the spawned prefab and the charging beam.
            if (isGunThunder == true)
            {

                gunLight.enabled = false;
            }
            else
            {
                // Play the gun shot audioclip.
                gunAudio.Play();

                // Enable the light.
                gunLight.enabled = true;

                // Stop the particles from playing if they were, then start the particles.
                gunParticles.Stop();
                gunParticles.Play();

                // Enable the line renderer and set it's first position to be the end of the gun.
                gunLine.enabled = true;
            }

            // The line start is set on every shot, even in thunder mode where the line itself
            // stays disabled.
            gunLine.SetPosition(0, transform.position);

            // Set the shootRay so that it starts at the end of the gun and points forward from the barrel.
            shootRay.origin = transform.position;
            shootRay.direction = transform.forward;
            if (isGunThunder)
            {
				// This raycast has no layer mask, so it can hit any collider. The strike is placed
				// at ground height (y = 0) under the hit point and rotated to point upward.
				if (Physics.Raycast(shootRay, out shootHit, range))
				{
					//instantiate thunder prefab

					Instantiate(prefabThunder, 
						new Vector3(shootHit.point.x, 
							0,
							shootHit.point.z),
						Quaternion.Euler(new Vector3(-90, 0, 0)));

				}
            }
            // Perform the raycast against gameobjects on the shootable layer and if it hits something...
            else
			{
				// Every gun except thunder hits only the Shootable layer. Since isGunThunder is
				// false here, the TakeDamageThunder branch below is not reached from this path.
				if (Physics.Raycast (shootRay, out shootHit, range, shootableMask))
				{
					// Try and find an EnemyHealth script on the gameobject hit.
					EnemyHealth enemyHealth = shootHit.collider.GetComponent<EnemyHealth> ();

					// If the EnemyHealth component exist...
					if (enemyHealth != null) {
						// ... the enemy should take damage.
						if (isGunOneShot) {
							enemyHealth.TakeDamageOneShot (damagePerShot, shootHit.point);
						} else if (isGunThunder) {

                            enemyHealth.TakeDamageThunder(damagePerShot, shootHit.point);
                        }
						else
                        {
							enemyHealth.TakeDamage (damagePerShot, shootHit.point);
						}
					}

					// Set the second position of the line renderer to the point the raycast hit.
					gunLine.SetPosition (1, shootHit.point);
				} // If the raycast didn't hit anything on the shootable layer...
				else {
					// ... set the second position of the line renderer to the fullest extent of the gun's range.
					gunLine.SetPosition (1, shootRay.origin + shootRay.direction * range);
				}

			}
        }
       
    }
}
