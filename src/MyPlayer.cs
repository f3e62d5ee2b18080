/*
 * Moves the on-foot player between mission areas and records mission progress. Touching a tagged
 * door or trigger object hides that object so it cannot fire again, then starts a coroutine. That
 * coroutine fades FadeImage to black, teleports this transform to a spawn point, waits one second
 * and starts FadeOut, which clears the image and may release level enemies. Robbing the bank or
 * reaching the museum PC sets CarToControl.TaskComplete, the flag a parking cube needs to complete
 * the level, and some transitions also bring in police cars. Bullets tagged SwatsBullet lower the
 * character's health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Invector.CharacterController;
using UnityEngine.SceneManagement;

public class MyPlayer : MonoBehaviour {
    public Image FadeImage;
    public Image abc;
    public GameObject BankSpawn;
    public GameObject CashBundle;
    public GameObject BankExitCube;
    public GameObject Banker1;
    public GameObject Banker2;
    public GameObject BankEnterCube;
    public GameObject BossDoorEnter;
    public GameObject BossSpawner;
    public GameObject BossExit;
    public GameObject BossExitDoorPosition;
    public GameObject Prisoner;
    public GameObject MuseumSpawner;
    public GameObject MuseumExitSpawner;
    public GameObject MuseumPc;
    public GameObject MuseumExit;
    vCharacter vchr;
    public GameObject[] PoliceCar;
    public GameObject[] Swats;
    public GameObject[] Enemies;

	// Use this for initialization
	void Start () {
        vchr = GetComponent<vCharacter>();
	}
	
	// Update is called once per frame
	void Update () {
	}
    void OnCollisionEnter(Collision coll)
    {
        if(coll.gameObject.tag == "HouseDoor")
        {
            FadeImage.enabled = true;
            StartCoroutine(FadeToBankSpawn());
            coll.gameObject.SetActive(false);
        }
        if (coll.gameObject.tag == "BankExit")
        {
            FadeImage.enabled = true;
            StartCoroutine(FadeToBankEnterCube());
            coll.gameObject.SetActive(false);
        }
        // The robbery starts both bankers' Rob animation, removes the cash, opens the bank exit
        // and arms TaskComplete so parking can finish the level.
        if(coll.gameObject.tag == "BankRobbery")
        {
            coll.gameObject.SetActive(false);
            Banker1.GetComponent<Animator>().SetBool("Rob", true);
            Banker2.GetComponent<Animator>().SetBool("Rob", true);
            CashBundle.SetActive(false);
            BankExitCube.SetActive(true);
            CarToControl.TaskComplete = true;

        }
        if(coll.gameObject.tag == "BossEnter")
        {
            FadeImage.enabled = true;
            StartCoroutine(FadeToBossSpawner());
            coll.gameObject.SetActive(false);
        }
        // The boss exit and boss door are matched by object reference instead of by tag, so both
        // fields must be assigned in the inspector.
        if(coll.gameObject == BossExit)
        {
            FadeImage.enabled = true;
            StartCoroutine(FadeToBossExitDoorPosition());
            coll.gameObject.SetActive(false);
        }
        if(coll.gameObject == BossDoorEnter)
        {
            FadeImage.enabled = true;
            StartCoroutine(FadeToBossSpawner());
            coll.gameObject.SetActive(false);
        }
        if(coll.gameObject.tag == "MuseumEnter")
        {
            FadeImage.enabled = true;
            StartCoroutine(FadeToMuseumSpawner());
            coll.gameObject.SetActive(false);
        }
        if(coll.gameObject.tag == "MuseumExit")
        {
            FadeImage.enabled = true;
            StartCoroutine(FadeToMuseumExitSpawner());
            coll.gameObject.SetActive(false);
        }
        // TaskComplete is set here at once, and FadeToMuseumPc sets it again after the fade.
        if(coll.gameObject.tag == "MuseumPC")
        {
            CarToControl.TaskComplete = true;
            FadeImage.enabled = true;
            StartCoroutine(FadeToMuseumPc());
            MuseumPc.SetActive(false);
            coll.gameObject.SetActive(false);
        }
    }
    IEnumerator FadeToBankSpawn()
    {

        // Before each color is applied, i takes the values 3, 7, 11 up to 255. Alpha therefore
        // climbs by 4/255 per step and reaches exactly 1 on the 64th step, after which i becomes
        // 256 and the loop ends.
        for (int i = 0; i < 255;)
        {
            i += 3;
            // The tiny wait resumes on a later frame, so the fade takes about 64 frames and lasts
            // longer at lower frame rates.
            yield return new WaitForSeconds(0.000001f);
            FadeImage.color = new Color(0, 0, 0, i / 255f);
            i++;
        }

        // The move happens only once the screen is fully black, so the jump is hidden.
        this.transform.position = BankSpawn.transform.position;
        this.transform.rotation = BankSpawn.transform.rotation;

        yield return new WaitForSeconds(1);
        StartCoroutine(FadeOut());
    }
    IEnumerator FadeToBankEnterCube()
    {

        for (int i = 0; i < 255;)
        {
            i += 3;
            yield return new WaitForSeconds(0.000001f);
            FadeImage.color = new Color(0, 0, 0, i / 255f);
            i++;
        }

        this.transform.position = BankEnterCube.transform.position;
        this.transform.rotation = BankEnterCube.transform.rotation;

        yield return new WaitForSeconds(1);
        StartCoroutine(FadeOut());
        // StartCoroutine returns at FadeOut's first yield, so the police cars appear while the
        // screen is still fading back in. PoliceCar needs at least four entries.
        for (int i = 0; i < 4; i++)
        {
            PoliceCar[i].SetActive(true);
        }
    }
    IEnumerator FadeToBossSpawner()
    {

        for (int i = 0; i < 255;)
        {
            i += 3;
            yield return new WaitForSeconds(0.000001f);
            FadeImage.color = new Color(0, 0, 0, i / 255f);
            i++;
        }

        this.transform.position = BossSpawner.transform.position;
        this.transform.rotation = BossSpawner.transform.rotation;

        yield return new WaitForSeconds(1);
        StartCoroutine(FadeOut());
    }
    IEnumerator FadeToBossExitDoorPosition()
    {

        for (int i = 0; i < 255;)
        {
            i += 3;
            yield return new WaitForSeconds(0.000001f);
            FadeImage.color = new Color(0, 0, 0, i / 255f);
            i++;
        }

        this.transform.position = BossExitDoorPosition.transform.position;
        this.transform.rotation = BossExitDoorPosition.transform.rotation;

        yield return new WaitForSeconds(1);
        StartCoroutine(FadeOut());
    }
    IEnumerator FadeToMuseumSpawner()
    {

        for (int i = 0; i < 255;)
        {
            i += 3;
            yield return new WaitForSeconds(0.000001f);
            FadeImage.color = new Color(0, 0, 0, i / 255f);
            i++;
        }

        this.transform.position = MuseumSpawner.transform.position;
        this.transform.rotation = MuseumSpawner.transform.rotation;

        yield return new WaitForSeconds(1);
        StartCoroutine(FadeOut());
    }
    IEnumerator FadeToMuseumExitSpawner()
    {

        for (int i = 0; i < 255;)
        {
            i += 3;
            yield return new WaitForSeconds(0.000001f);
            FadeImage.color = new Color(0, 0, 0, i / 255f);
            i++;
        }

        this.transform.position = MuseumExitSpawner.transform.position;
        this.transform.rotation = MuseumExitSpawner.transform.rotation;

        yield return new WaitForSeconds(1);
        StartCoroutine(FadeOut());
    }
    IEnumerator FadeToMuseumPc()
    {

        for (int i = 0; i < 255;)
        {
            i += 3;
            yield return new WaitForSeconds(0.000001f);
            FadeImage.color = new Color(0, 0, 0, i / 255f);
            i++;
        }
        this.transform.position = MuseumPc.transform.position;
        this.transform.rotation = MuseumPc.transform.rotation;
        // The museum exit is switched on while the screen is black.
        MuseumExit.SetActive(true);
        yield return new WaitForSeconds(1);
        StartCoroutine(FadeOut());
        CarToControl.TaskComplete = true;
        for (int i = 0; i < 4; i++)
        {
            PoliceCar[i].SetActive(true);
        }
    }
    IEnumerator FadeOut()
    {
        // Reverses the fade in. Before each color is applied, i takes the values 252, 248 down to
        // 0, so alpha drops by 4/255 per step and reaches 0 on the 64th step, after which i
        // becomes -1 and the loop stops.
        for (int i = 255; i > 0;)
        {
            i -= 3;

            yield return new WaitForSeconds(0.000001f);
            FadeImage.color = new Color(0, 0, 0, i / 255f);
            i--;

        }
        // The image is turned off once transparent and stays off until the next transition enables
        // it.
        FadeImage.enabled = false;
        // Enemies[0] is released only on level 5 and Enemies[1] only on level 9, each after a fade
        // out on that level.
        if(Appcontroller.SelectedLevel == 5)
        {
            Enemies[0].SetActive(true);
        }
        if (Appcontroller.SelectedLevel == 9)
        {
            Enemies[1].SetActive(true);
        }
    }
    private void OnTriggerEnter(Collider coll)
    {
        if(coll.gameObject.tag == "SwatsBullet")
        {
            // Each SwatsBullet trigger takes 10 health off the character component cached in
            // Start.
            vchr.currentHealth -= 10;
        }
    }
}
