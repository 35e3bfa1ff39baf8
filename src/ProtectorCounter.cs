/*
 * Watches the children tagged protect_bar. Once none of them is active, it makes the parent's
 * BossBarHitDetector vulnerable and disables this object.
 */
using UnityEngine;

public class ProtectorCounter : MonoBehaviour
{
    GameObject[] protect_bar;
    int num_protect_bar;

    // Start is called before the first frame update
    void Start()
    {
        // The array is sized for every child; num_protect_bar is then cut to the ones actually
        // tagged.
        num_protect_bar = this.transform.childCount;
        protect_bar = new GameObject[num_protect_bar];
        
        // Get child objects
        int index = 0;
        for (int i = 0; i < this.transform.childCount; i++) {
            if (this.transform.GetChild(i).gameObject.CompareTag("protect_bar")) {
                protect_bar[index++] = this.transform.GetChild(i).gameObject;
            }
        }
        num_protect_bar = index;
    }

    // Update is called once per frame
    void Update()
    {
        // Any active bar keeps the boss invincible for this frame.
        for (int i = 0; i < num_protect_bar; i++) {
            if (protect_bar[i].activeSelf){
                return;
            }
        }

        this.transform.parent.gameObject.GetComponent<BossBarHitDetector>().isInvicible = false;
        // Disabling stops Update, so this runs once per activation. The parent must have a
        // BossBarHitDetector.
        this.gameObject.SetActive(false);
    }
}
