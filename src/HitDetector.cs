/*
 * Tracks player hit points shown as up to three child objects tagged "hp_bar". Each trigger
 * contact with an "Obstacle" outside the invincibility window hides one bar, starting from the
 * last. If bars remain, it plays the damage sound, restarts the window and runs a coroutine that
 * flickers all child sprites between white and translucent red until the window ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HitDetector : MonoBehaviour
{
    [SerializeField]
    private int invincible_time = 2;
    private GameObject[] hp_bar;
    private int num_hp_bar;
    private int now_hp;
    [SerializeField]
    private AudioSource damage_sound;
    private float last_hit_time;
    private Color32 start_color = new Color32(255, 255, 255, 255);
    private Color32 end_color = new Color32(255, 0, 0, 200);
    [SerializeField]
    private float flicker_interval = 0.075f;
    private SpriteRenderer[] sprites;

    void Start()
    {
        // Bars fill hp_bar in child order, so the last tagged child is hidden first.
        num_hp_bar = 3;
        now_hp = num_hp_bar;
        hp_bar = new GameObject[num_hp_bar];
        int hp_index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.CompareTag("hp_bar"))
            {
                hp_bar[hp_index++] = transform.GetChild(i).gameObject;
            }
        }
        // Starting at -invincible_time puts the window already over at time 0, so a hit at the
        // start counts: 2 > 0 + 2 is false.
        last_hit_time = -(float)invincible_time;
        sprites = GetComponentsInChildren<SpriteRenderer>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Obstacle"))
        {
            // Contacts within invincible_time (2 s) of the last counted hit are ignored.
            if((float)invincible_time > Time.time - last_hit_time)
            {
                return;
            }
            now_hp--;
            // Below zero there is no bar left to hide.
            if(now_hp < 0)
            {
                return;
            }
            hp_bar[now_hp].SetActive(false);
            
            // The last bar hidden skips the sound, invincibility and flicker.
            if(now_hp == 0)
            {
                return;
            }
            damage_sound.Play();
            last_hit_time = Time.time;
            StartCoroutine(HitDamageEffectCoroutine());
        }
    }

    // 無敵時間に点滅のエフェクトをかける
    private IEnumerator HitDamageEffectCoroutine()
    {
        float flicker_elapsed_time = 0.0f;
        while ((float)invincible_time > Time.time - last_hit_time)
        {
            flicker_elapsed_time += Time.deltaTime;
            foreach(var sprite in sprites)
            {
                // PingPong of elapsed / 0.075 swings 0 to 1 and back, so the tint goes to red and
                // back every 0.15 s.
                sprite.color = Color.Lerp(start_color, end_color, Mathf.PingPong(flicker_elapsed_time / flicker_interval, 1));
            }

            yield return null;
        }
        foreach(var sprite in sprites)
        {
            sprite.color = start_color;
        }
    }

}
