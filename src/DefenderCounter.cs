/*
 * Shows the remaining defenders through children tagged protect_bar. Each frame it compares the
 * number of Defender-tagged objects with its own count and hides one bar per change. Re-enabling
 * the object shows every bar again and resets the counts.
 */
using UnityEngine;

public class DefenderCounter : MonoBehaviour
{
    GameObject[] protect_bar;
    int num_protect_bar;
    int now_protect;

    int num_defender;
    int pre_num_defender;

    // Start is called before the first frame update
    void Start()
    {
        num_protect_bar = this.transform.childCount;
        protect_bar = new GameObject[num_protect_bar];

        int index = 0;
        for (int i = 0; i < this.transform.childCount; i++) {
            if (this.transform.GetChild(i).gameObject.CompareTag("protect_bar")) {
                protect_bar[index++] = this.transform.GetChild(i).gameObject;
            }
        }
        num_protect_bar = index;

        // Index of the next bar to hide, starting from the last one collected.
        now_protect = num_protect_bar - 1;

        // Assumes the number of defenders alive at start equals the number of bars.
        pre_num_defender = num_protect_bar;

    }

    /// <summary>
    /// On first enable this runs before Start, while num_protect_bar is still 0, so the loop does
    /// nothing.
    /// </summary>
    private void OnEnable() {        
        for(int i = 0; i < num_protect_bar; i++) {
            protect_bar[i].SetActive(true);
        }


        now_protect = num_protect_bar - 1;
        pre_num_defender = num_protect_bar;
    }

    // Update is called once per frame
    void Update()
    {
        // One bar per frame, so two defenders lost together take two frames to show. Example: 3
        // bars and 3 defenders; one is destroyed, 2 != 3, so bar [2] is hidden and the count
        // becomes 2.
        if (pre_num_defender != GameObject.FindGameObjectsWithTag("Defender").Length) {
            protect_bar[now_protect--].SetActive(false);
            pre_num_defender--;
        }
    }
}
