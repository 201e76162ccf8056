/*
 * Spawns enemy prefabs at one spawn point and picks which prefabs to use from the current stage
 * number read from DataManager. StartMinionSpawning runs one staggered minion wave as a coroutine.
 * The wave uses a theme that cycles from 0 to 4 every five stages. SpawnBoss places a minion boss,
 * or a champion boss on every fifth stage, from the same theme. Awake uses the stage once to
 * decide how many extra mini champions to add and on which waves. Each wave then asks
 * SpawnMiniChampion, which counts waves in waveCount, whether to add one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour {

    /// <summary>
    /// Every spawn uses this transform's position; mini champions and the second boss are shifted
    /// right along world x.
    /// </summary>
    public Transform spawnPos;
    /// <summary>
    /// Base for the random pause between minions in a wave; each pause is drawn from half to double
    /// this value, so the default gives 0.1 to 0.4 seconds.
    /// </summary>
    public float waveSpaceTime = 0.2f;
    /// <summary>
    /// Indexed by the theme bands 0-2, 3-6, 7-9, 10-13 and 14-17, so it needs at least 18 prefabs.
    /// </summary>
    public GameObject[] minion;
    /// <summary>
    /// Both boss arrays are indexed by the theme (0 to 4), so each needs five entries.
    /// </summary>
    public GameObject[] minionBoss;
    public GameObject[] championBoss;
    public GameObject[] miniChampion;
    
    /// <summary>
    /// Set once in Awake from the stage; it selects the branch taken in SpawnMiniChampion and
    /// DecideMiniChampionSpawnLocation.
    /// </summary>
    int willSpawnNumber;
    /// <summary>
    /// Number of waves that have asked for a mini champion so far; it is compared against the
    /// chosen wave indices.
    /// </summary>
    int waveCount;
    /// <summary>
    /// Holds up to three distinct wave indices in 0 to 3 on which a mini champion appears; only the
    /// first willSpawnNumber entries are read.
    /// </summary>
    int[] checkMiniProbabilty = new int[3];


    

    /// <summary>
    /// The theme is read once here, so a stage change during the wave does not switch its minion
    /// band.
    /// </summary>
    public void StartMinionSpawning() {
        StartCoroutine(MinionWave(SelectTheme()));
    }

    public void SpawnBoss() {
        // Stage 10 leaves remainder 0 and gets a champion boss; stage 12 gets a minion boss.
        if (DataManager.Instance.currentStage % 5 != 0) {
            // Theme 2 places two minion bosses, the second one unit to the right of the first.
            if (SelectTheme() == 2) {
                Instantiate(minionBoss[SelectTheme()], spawnPos.position, Quaternion.identity);
                Instantiate(minionBoss[SelectTheme()], spawnPos.position + Vector3.right, Quaternion.identity);
            }
            else
            {
                Instantiate(minionBoss[SelectTheme()], spawnPos.position, Quaternion.identity);
            }
        }
        else {
            Instantiate(championBoss[SelectTheme()], spawnPos.position, Quaternion.identity);
        }
    }

    #region SelectTheme
    private int SelectTheme() {
        // Integer division groups stages in fives and the modulo cycles through five themes; stage
        // 7 gives (6/5)%5 = 1 and stage 26 gives (25/5)%5 = 0, so the themes repeat every 25
        // stages.
        return ((DataManager.Instance.currentStage - 1) / 5) % 5;
    }
    #endregion

    #region MinionWave, SpawnMinion
    /// <summary>
    /// Each case spawns its optional mini champion first, then a fixed count of minions: three for
    /// theme 0, six for theme 2 and four for the others. The integer Random.Range excludes its
    /// upper bound.
    /// </summary>
    IEnumerator MinionWave(int themeNum) {
        switch (themeNum)
        {
            case 0:
                SpawnMiniChampion();
                SpawnMinion(Random.Range(0, 3));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(0, 3));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(0, 3));
                break;

            case 1:
                SpawnMiniChampion();
                SpawnMinion(Random.Range(3, 7));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(3, 7));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(3, 7));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(3, 7));
                break;

            case 2:
                SpawnMiniChampion();
                SpawnMinion(Random.Range(7, 10));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(7, 10));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(7, 10));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(7, 10));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(7, 10));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(7, 10));
                break;

            case 3:
                SpawnMiniChampion();
                SpawnMinion(Random.Range(10, 14));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(10, 14));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(10, 14));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(10, 14));
                break;

            case 4:
                SpawnMiniChampion();
                SpawnMinion(Random.Range(14, 18));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(14, 18));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(14, 18));
                yield return new WaitForSeconds(Random.Range(0.5f * waveSpaceTime, 2f * waveSpaceTime));
                SpawnMinion(Random.Range(14, 18));
                break;
        }
    }
    #endregion

    
    #region MiniChampion
    private void Awake() {
        // Stages 1 to 25 give 0, stages 26 to 50 give 1, and so on. Stage 176 and beyond give 7 or
        // more, which no case handles, so no mini champions appear.
        willSpawnNumber = (DataManager.Instance.currentStage - 1) / 25;
        DecideMiniChampionSpawnLocation(willSpawnNumber);
    }

    private void SpawnMiniChampion() {
        // Cases 1 to 3 spawn only on the preselected waves. Case 4 spawns on every wave except the
        // fifth (waveCount 4), case 5 on every wave, and case 6 on every wave with two on the
        // fifth. Case 5 leaves waveCount unchanged because it never reads it.
        switch (willSpawnNumber)
        {
            case 0:
                break;

            case 1:
                if (checkMiniProbabilty[0] == waveCount)
                {
                    // The offset of 0.5 to 1.5 units to the right keeps the mini champion apart
                    // from minions placed at spawnPos.
                    Instantiate(miniChampion[Random.Range(0, miniChampion.Length)], spawnPos.position + Vector3.right * Random.Range(0.5f, 1.5f), Quaternion.identity);
                }
                waveCount++;
                break;

            case 2:
                if (checkMiniProbabilty[0] == waveCount || checkMiniProbabilty[1] == waveCount)
                {
                    Instantiate(miniChampion[Random.Range(0, miniChampion.Length)], spawnPos.position + Vector3.right * Random.Range(0.5f, 1.5f), Quaternion.identity);
                }
                waveCount++;
                break;

            case 3:
                if (checkMiniProbabilty[0] == waveCount || checkMiniProbabilty[1] == waveCount || checkMiniProbabilty[2] == waveCount)
                {
                    Instantiate(miniChampion[Random.Range(0, miniChampion.Length)], spawnPos.position + Vector3.right * Random.Range(0.5f, 1.5f), Quaternion.identity);
                }
                waveCount++;
                break;

            case 4:
                if (waveCount != 4)
                {
                    Instantiate(miniChampion[Random.Range(0, miniChampion.Length)], spawnPos.position + Vector3.right * Random.Range(0.5f, 1.5f), Quaternion.identity);
                }
                waveCount++;
                break;

            case 5:
                Instantiate(miniChampion[Random.Range(0, miniChampion.Length)], spawnPos.position + Vector3.right * Random.Range(0.5f, 1.5f), Quaternion.identity);
                break;

            case 6:
                if (waveCount != 4)
                {
                    Instantiate(miniChampion[Random.Range(0, miniChampion.Length)], spawnPos.position + Vector3.right * Random.Range(0.5f, 1.5f), Quaternion.identity);
                }
                else
                {
                    Instantiate(miniChampion[Random.Range(0, miniChampion.Length)], spawnPos.position + Vector3.right * Random.Range(0.5f, 1.5f), Quaternion.identity);
                    Instantiate(miniChampion[Random.Range(0, miniChampion.Length)], spawnPos.position + Vector3.right * Random.Range(0.5f, 1.5f), Quaternion.identity);
                }
                waveCount++;
                break;
        }
    }

    /// <summary>
    /// Later picks are redrawn until they differ, so case 2 yields two distinct indices and case 3
    /// yields three, all among 0 to 3. Because the indices never exceed 3, waves after the fourth
    /// get no mini champion in cases 1 to 3.
    /// </summary>
    private void DecideMiniChampionSpawnLocation(int spawnNum) {
        switch (spawnNum)
        {
            case 0:
                break;

            case 1:
                checkMiniProbabilty[0] = Random.Range(0, 4);
                break;

            case 2:
                checkMiniProbabilty[0] = Random.Range(0, 4);
                checkMiniProbabilty[1] = Random.Range(0, 4);
                while (checkMiniProbabilty[0] == checkMiniProbabilty[1])
                {
                    checkMiniProbabilty[1] = Random.Range(0, 4);
                }
                break;

            case 3:
                checkMiniProbabilty[0] = Random.Range(0, 4);
                checkMiniProbabilty[1] = Random.Range(0, 4);
                checkMiniProbabilty[2] = Random.Range(0, 4);
                while (checkMiniProbabilty[0] == checkMiniProbabilty[1])
                {
                    checkMiniProbabilty[1] = Random.Range(0, 4);
                }
                // The third pick must differ from both earlier ones; with four values at least one
                // stays free, so the loop ends.
                while (checkMiniProbabilty[0] == checkMiniProbabilty[2] || checkMiniProbabilty[1] == checkMiniProbabilty[2])
                {
                    checkMiniProbabilty[2] = Random.Range(0, 4);
                }
                break;
        }
    }

    #endregion

    /// <summary>
    /// minionNum comes from the theme bands in MinionWave.
    /// </summary>
    private void SpawnMinion(int minionNum) {
        Instantiate(minion[minionNum], spawnPos.position, Quaternion.identity);
    }
}
