/*
 * Gives the boss bar three hit points, shown by children tagged hp_bar, and spawns a wave of
 * defenders for each phase. A Player hit only counts while isInvicible is false. It hides one bar
 * and destroys the boss at zero. Otherwise it makes the boss invincible again, plays a sound and
 * flickers the sprites; two seconds later it spawns the next wave and reactivates core_protection.
 * In the shown code only ProtectorCounter clears isInvicible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossBarHitDetector : MonoBehaviour
{
    [SerializeField]
    GameObject MoveDefender;
    [SerializeField]
    GameObject StopDefender;
    [SerializeField]
    GameObject core_protection;
    [SerializeField]
    AudioSource damage_sound;
    SpriteRenderer[] sprites;
    GameObject[] hp_bar;
    int num_hp_bar;
    int now_hp;

    /// <summary>
    /// The flicker runs between white, which is also the color restored afterwards, and green.
    /// </summary>
    private Color32 start_color = new Color32(255, 255, 255, 255);

    private Color32 end_color = new Color32(0, 255, 0, 255);
    [SerializeField]
    float flicker_interval = 0.075f;

    /// <summary>
    /// Starts true, so the boss can't be hurt until something clears it.
    /// </summary>
    public bool isInvicible = true;
    bool is_damaged;

    BossBarMove move;

    // Called when an object is generated.
    void Awake()
    {
        num_hp_bar = 3;
        now_hp = num_hp_bar;

        // With now_hp at 3 this spawns one MoveDefender and does not touch move, which Start has
        // not assigned yet.
        GenerateDefender();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Expects three children tagged hp_bar, taken in child order. now_hp indexes them, so the
        // last one found is hidden first.
        hp_bar = new GameObject[num_hp_bar];

        // Get child objects
        int index = 0;
        for (int i = 0; i < this.transform.childCount; i++) {
            if (this.transform.GetChild(i).gameObject.CompareTag("hp_bar")) {
                hp_bar[index++] = this.transform.GetChild(i).gameObject;
            }
        }

        move = GetComponent<BossBarMove>();

        sprites = GetComponentsInChildren<SpriteRenderer>();
    }



    // This method is called when this object hit by another game object
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.CompareTag("Player")) {
            if (isInvicible) return;
            
            // Decrements first, so three hits hide hp_bar[2], then [1], then [0].
            now_hp--;

            hp_bar[now_hp].SetActive(false);

            if (now_hp == 0) {
                Destroy(this.gameObject);
            } else {
                isInvicible = true;
                damage_sound.Play();

                StartCoroutine(HitDamageEffectCoroutine());
                StartCoroutine(HitEventCoroutine());
            }
        }
    }

    IEnumerator HitDamageEffectCoroutine() {
        is_damaged = true;
        float flicker_elapsed_time = 0.0f;

        while(is_damaged) {
            flicker_elapsed_time += Time.deltaTime;

            foreach(SpriteRenderer sprite in sprites) {
                // PingPong goes from 0 to 1 and back every 2 * flicker_interval seconds (0.15 s by
                // default). At 0.0375 s it is 0.5, halfway between white and green.
                sprite.color = Color.Lerp(start_color, end_color, Mathf.PingPong(flicker_elapsed_time / flicker_interval, 1.0f));
            }

            yield return null;
        }

        foreach(SpriteRenderer sprite in sprites) {
            sprite.color = start_color;
        }
    }

    IEnumerator HitEventCoroutine() {
        yield return new WaitForSeconds(2f);
        // now_hp is already decremented, so the first hit (now 2) spawns two StopDefenders and the
        // second (now 1) spawns the last wave.
        GenerateDefender();
        core_protection.SetActive(true);
        is_damaged = false;
    }

    private void GenerateDefender() {
        switch(now_hp) {
            case 3:
                Instantiate(MoveDefender, new Vector2(-7, 4), Quaternion.identity);
                break;
            case 2:
                Instantiate(StopDefender, new Vector2(4, 4), Quaternion.identity);
                Instantiate(StopDefender, new Vector2(-4, -4), Quaternion.identity);
                break;
            case 1:
                Instantiate(MoveDefender, new Vector2(-7, 4), Quaternion.identity);
                Instantiate(StopDefender, new Vector2(4, -4), Quaternion.identity);
                Instantiate(StopDefender, new Vector2(-4, -4), Quaternion.identity);
                // Relies on Start having set move.
                move.isRotate = true;
                break;
        }
    }
}
