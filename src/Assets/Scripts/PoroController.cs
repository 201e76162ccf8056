/*
 * Animates one poro on the farm and makes it earn gold. Start launches four looping coroutines:
 * wandering inside the min/max box, periodic gold drops, a random chance to dig into a burrow, and
 * sprite sorting by height. The loops share only the isBurrow, isMoveToSnack and isHappy flags. A
 * burrowed poro neither wanders nor earns, and a poro heading to food suspends wandering and
 * digging. MoveToFood, which is started from elsewhere, pulls the poro out of its burrow, makes it
 * happy for a short dance with faster and larger drops, then restores normal state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PoroController : MonoBehaviour
{
    /// <summary>
    /// World-space box for wandering; Move clamps the position to it on every frame.
    /// </summary>
    public float maxY;
    public float minY;
    public float maxX;
    public float minX;

    /// <summary>
    /// Set by Burrow and BurrowState and cleared only by MoveToFood. While it is true, no gold is
    /// made and Move only waits.
    /// </summary>
    [HideInInspector]
    public bool isBurrow;
    /// <summary>
    /// True for the whole of MoveToFood. It halts Move's current step and blocks or interrupts
    /// digging.
    /// </summary>
    private bool isMoveToSnack;

    /// <summary>
    /// Per-poro multiplier, applied last in SpawnGold's gold formula.
    /// </summary>
    public float poroGoldProduceAbility = 1;

    public Animator poroAnimator;
    public SpriteRenderer poroSpriteRenderer;
    public SpriteRenderer burrowSpriteRenderer;
    public GameObject shadow;
    public GameObject burrowImage;
    public GameObject burrowEffect;
    public ParticleSystem dustEffect;
    public ParticleSystem happyEffect;
    public Sprite idleSprite;
    public Sprite happySprite;

    /// <summary>
    /// Base seconds between gold drops. MoveToFood sets it to 0.5 for the happy phase and then
    /// restores it.
    /// </summary>
    public float pooTime = 5f;
    public float moveSpeed = 1;
    public float moveTime = 3;
    public float restTime = 3;

    public float burrowCheckTime = 10;
    /// <summary>
    /// Chance tested once every burrowCheckTime seconds; 0.01 means roughly one dig per hundred
    /// checks.
    /// </summary>
    public float burrowProbability = 0.01f;

    /// <summary>
    /// Multiplier on gold while happy, applied together with 1 plus shopPro[5]'s sumAbility.
    /// </summary>
    public double happyBonus = 20;

    private Vector3 defaultPos = Vector3.zero;
    /// <summary>
    /// Local offset of the sprite child when sunk; defaultPos is its normal offset.
    /// </summary>
    private Vector3 burrowPos = new Vector3(0, -0.1f, 0);

    private FarmManager farmManager;
    private ShopManager shopManager;
    private bool isHappy;

    /// <summary>
    /// Handle to the running SpawnGold, so MoveToFood can stop and restart it when pooTime changes.
    /// </summary>
    private Coroutine spawnGoldCor;

    void Awake()
    {
        farmManager = GameObject.Find("FarmManager").GetComponent<FarmManager>();
        shopManager = GameObject.Find("ShopManager").GetComponent<ShopManager>();
    }

    void Start()
    {
        StartCoroutine(Move());
        spawnGoldCor = StartCoroutine(SpawnGold());
        StartCoroutine(Burrow());
        StartCoroutine(SortingPoroLayer());
    }

    /// <summary>
    /// Each step picks a random velocity per axis within [-moveSpeed, moveSpeed] and a duration of
    /// 0.7 to 1.4 times moveTime. It moves with a speed that rises and falls, then rests for 0.7 to
    /// 1.4 times restTime. Flags set near the box edges after a step force the next step's sign
    /// away from that edge.
    /// </summary>
    IEnumerator Move()
    {
        float timer = 0;
        
        float tempMoveTime = 0;

        bool goRight = false;
        bool goLeft = false;
        bool goUp = false;
        bool goDown = false;

        while (true)
        {
            if (isBurrow == false && isMoveToSnack == false)
            {
                // A random pause of 0 to 0.8 s spreads out the start of steps between poros.
                yield return new WaitForSeconds(Random.Range(0,0.8f));

                tempMoveTime = Random.Range(moveTime * 0.7f, moveTime * 1.4f);

                float right = Random.Range(-moveSpeed, moveSpeed);
                float up = Random.Range(-moveSpeed, moveSpeed);

                // Only the sign is forced; the random magnitude is kept and pointed away from the
                // edge. If both goLeft and goRight are set, goRight applies last and wins.
                if (goLeft == true)
                {
                    right = Mathf.Abs(right) * -1f;
                }
                if (goRight == true)
                {
                    right = Mathf.Abs(right);
                }

                if (goDown == true)
                {
                    up = Mathf.Abs(up) * -1f;
                }
                if (goUp == true)
                {
                    up = Mathf.Abs(up);
                }

                goRight = false;
                goLeft = false;
                goUp = false;
                goDown = false;

                // flipX true faces the sprite right. A velocity of exactly zero counts as left.
                if (right > 0)
                {
                    poroSpriteRenderer.flipX = true;
                }
                else
                {
                    poroSpriteRenderer.flipX = false;
                }

                while (timer < tempMoveTime && isBurrow == false && isMoveToSnack == false)
                {
                    // The speed factor 2(tT − t²) is zero at both ends and peaks at t = T/2. With
                    // T = 3 the peak is 2(4.5 − 2.25) = 4.5. Over a full step the factor
                    // integrates to T³/3, so with T = 3 the poro travels about 9 times the chosen
                    // velocity.
                    float interpolation = (-timer * timer + timer * tempMoveTime) * 2; // 이차함수
                    timer += Time.deltaTime;

                    transform.Translate(right * Time.deltaTime * interpolation, up * Time.deltaTime * interpolation, 0);
                    // Clamping every frame keeps the poro inside the box even when the step's
                    // velocity points outward.
                    if (transform.position.x > maxX || transform.position.x < minX || transform.position.y > maxY || transform.position.y < minY)
                    {
                        transform.position = new Vector3(
                            Mathf.Clamp(transform.position.x, minX, maxX),
                            Mathf.Clamp(transform.position.y, minY, maxY),
                            transform.position.z);
                    }
                    yield return null;
                }

                timer = 0;

                // Ending within 0.3 units of any edge marks that side, so the next step heads back
                // toward the middle.
                if (transform.position.x > maxX - 0.3f)
                {
                    goLeft = true;
                }
                if (transform.position.x < minX + 0.3f)
                {
                    goRight = true;
                }
                if (transform.position.y > maxY - 0.3f)
                {
                    goDown = true;
                }
                if (transform.position.y < minY + 0.3f)
                {
                    goUp = true;
                }

            }

            // This wait runs every cycle, including while burrowed or going to food, so the flags
            // are checked again only after a rest.
            yield return new WaitForSeconds(Random.Range(restTime * 0.7f, restTime * 1.4f));
        }
    }

    /// <summary>
    /// Each drop shows a floating amount and a pooled coin, adds the same amount to currentGold and
    /// refreshes the farm text. The base amount is shopPro[4].sumAbility × (1 + increaePoroGold) ×
    /// poroGoldProduceAbility. While happy it is further multiplied by (1 + shopPro[5].sumAbility)
    /// × happyBonus; for example, base 10 with shopPro[5] at 0.5 and happyBonus 20 gives 10 × 1.5 ×
    /// 20 = 300.
    /// </summary>
    IEnumerator SpawnGold()
    {
        // The first drop comes 0.1 to 0.5 pooTime after start; with pooTime 5 that is 0.5 to 2.5
        // s.
        yield return new WaitForSeconds(Random.Range(0.1f * pooTime, 0.5f * pooTime));

        while (true)
        {
            if (isBurrow == false)
            {
                GameObject obj = ObjectPooler.current.GetPooledFarmGoldText();
                // An empty pool skips only the visuals; the gold is still added below.
                if (obj != null)
                {
                    obj.transform.position = new Vector3(transform.position.x + 0.4f, transform.position.y, transform.position.z);
                    obj.transform.rotation = Quaternion.identity;
                    if (isHappy)
                    {
                        // The "0" format rounds the shown amount to a whole number, while the gold
                        // added below keeps its fraction.
                        obj.GetComponentInChildren<Text>().text = "" + ((shopManager.shopPro[4].sumAbility * (1 + shopManager.shopPro[5].sumAbility) * happyBonus) * (1 + ExpManager.Instance.increaePoroGold) * poroGoldProduceAbility).ToString("0");
                    }
                    else
                    {
                        obj.GetComponentInChildren<Text>().text = "" + ((shopManager.shopPro[4].sumAbility) * (1 + ExpManager.Instance.increaePoroGold) * poroGoldProduceAbility).ToString("0");
                    }

                    obj.SetActive(true);
                }

                GameObject goldSprite = ObjectPooler.current.GetPooledFarmCoin();
                if(goldSprite != null)
                {
                    goldSprite.transform.position = transform.position;
                    goldSprite.transform.rotation = Quaternion.identity;
                    goldSprite.SetActive(true);
                }

                if (isHappy)
                {
                    DataManager.Instance.currentGold += ((shopManager.shopPro[4].sumAbility * (1 + shopManager.shopPro[5].sumAbility) * happyBonus) * (1 + ExpManager.Instance.increaePoroGold) * poroGoldProduceAbility);
                }
                else
                {
                    DataManager.Instance.currentGold += ((shopManager.shopPro[4].sumAbility) * (1 + ExpManager.Instance.increaePoroGold) * poroGoldProduceAbility);
                }
                

                farmManager.ResetText();

                SoundManager.Instance.PorogoldSound();
            }

            // The next drop comes after 0.7 to 1.3 pooTime. A burrowed poro still waits here
            // without earning.
            yield return new WaitForSeconds(Random.Range(0.7f * pooTime, 1.3f * pooTime));
        }
    }

    /// <summary>
    /// Unburrows the poro if needed and walks it to a point near targetPosition. It then keeps the
    /// poro happy for about 4.5 s of dancing left and right, with drops every 0.35 to 0.65 s.
    /// Finally it restores the normal drop pace and idle state.
    /// </summary>
    public IEnumerator MoveToFood(Vector3 targetPosition)
    {
        // Sets the shared burrowed count to zero outright rather than decrementing it.
        DataManager.Instance.burrowedPoroNum = 0;

        isMoveToSnack = true;
        // The target is shifted up to 0.5 sideways and 0 to 0.5 upward, which spreads several
        // poros around the food.
        Vector3 newTargetPos = new Vector3(targetPosition.x + Random.Range(-0.5f, 0.5f), targetPosition.y + Random.Range(0, 0.5f), targetPosition.z);

        if (isBurrow == true)
        {
            poroSpriteRenderer.transform.localPosition = defaultPos;
            shadow.SetActive(true);
            burrowImage.SetActive(false);
            isBurrow = false;
        }

        Vector3 startPos = this.transform.position;
        // lerpVal grows by this rate per second, so the walk lasts about 1/rate, between 0.83 and
        // 1.25 s. Vector3.Lerp clamps values past 1, so the last frame lands exactly on the
        // target.
        float randomLerpRatio = Random.Range(0.8f, 1.2f);
        float lerpVal = 0;

        if (startPos.x > newTargetPos.x)
        {
            poroSpriteRenderer.flipX = false;
        }
        else
        {
            poroSpriteRenderer.flipX = true;
        }

        while (lerpVal < 1)
        {
            lerpVal += randomLerpRatio * Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, newTargetPos, lerpVal);
            yield return null;
        }

        // Checked again because a dig already under way when isMoveToSnack turned true leaves its
        // loop but still sets isBurrow. This check undoes that after the walk.
        if (isBurrow == true)
        {
            poroSpriteRenderer.transform.localPosition = defaultPos;
            shadow.SetActive(true);
            burrowImage.SetActive(false);
            isBurrow = false;
        }

        SoundManager.Instance.PoroEatCookieSound();

        happyEffect.Play();
        isHappy = true;

        // The normal pooTime is saved here and restored at the end. A value of 0.5 spaces happy
        // drops 0.35 to 0.65 s apart.
        float tempPooTime = pooTime;
        pooTime = 0.5f;


        float timer = 0;

        poroSpriteRenderer.sprite = happySprite;

        // Restarting the loop makes the shorter pooTime apply at once, instead of after the
        // pending long wait.
        StopCoroutine(spawnGoldCor);
        spawnGoldCor = StartCoroutine(SpawnGold());


        timer = 0;
        // dir picks which way the dance starts: with dir 1, Vector3.left × dir moves left. flipX
        // is set to match each segment's direction.
        bool randomDir = Random.Range(0f, 1f) >= 0.5f;
        int dir;
        if (randomDir == true)
        {
            dir = 1;

        }
        else
        {
            dir = -1;
        }

        poroSpriteRenderer.flipX = !randomDir;
        // The dance is a quarter-length segment at 0.5 units/s, then eight half-second segments
        // alternating direction, then a final quarter. The moves cancel out, leaving the poro near
        // where it arrived after about 4.5 s.
        while (timer <= 0.25f)
        {
            transform.Translate(Vector3.left * dir * Time.deltaTime * 0.5f);
            timer += Time.deltaTime;
            yield return null;
        }
        timer = 0;
        poroSpriteRenderer.flipX = randomDir;
        while (timer <= 0.5f)
        {
            transform.Translate(Vector3.right * dir * Time.deltaTime * 0.5f);
            timer += Time.deltaTime;
            yield return null;
        }

        timer = 0;
        poroSpriteRenderer.flipX = !randomDir;
        while (timer <= 0.5f)
        {
            transform.Translate(Vector3.left * dir * Time.deltaTime * 0.5f);
            timer += Time.deltaTime;
            yield return null;
        }
        timer = 0;
        poroSpriteRenderer.flipX = randomDir;
        while (timer <= 0.5f)
        {
            transform.Translate(Vector3.right * dir * Time.deltaTime * 0.5f);
            timer += Time.deltaTime;
            yield return null;
        }

        timer = 0;
        poroSpriteRenderer.flipX = !randomDir;
        while (timer <= 0.5f)
        {
            transform.Translate(Vector3.left * dir * Time.deltaTime * 0.5f);
            timer += Time.deltaTime;
            yield return null;
        }
        timer = 0;
        poroSpriteRenderer.flipX = randomDir;
        while (timer <= 0.5f)
        {
            transform.Translate(Vector3.right * dir * Time.deltaTime * 0.5f);
            timer += Time.deltaTime;
            yield return null;
        }

        timer = 0;
        poroSpriteRenderer.flipX = !randomDir;
        while (timer <= 0.5f)
        {
            transform.Translate(Vector3.left * dir * Time.deltaTime * 0.5f);
            timer += Time.deltaTime;
            yield return null;
        }
        timer = 0;
        poroSpriteRenderer.flipX = randomDir;
        while (timer <= 0.5f)
        {
            transform.Translate(Vector3.right * dir * Time.deltaTime * 0.5f);
            timer += Time.deltaTime;
            yield return null;
        }

        timer = 0;
        poroSpriteRenderer.flipX = !randomDir;
        while (timer <= 0.5f)
        {
            transform.Translate(Vector3.left * dir * Time.deltaTime * 0.5f);
            timer += Time.deltaTime;
            yield return null;
        }
        timer = 0;
        poroSpriteRenderer.flipX = randomDir;
        while (timer <= 0.25f)
        {
            transform.Translate(Vector3.right * dir * Time.deltaTime * 0.5f);
            timer += Time.deltaTime;
            yield return null;
        }

        // Happiness ends and the saved pooTime is restored before SpawnGold restarts, so the
        // restarted loop uses the normal interval.
        happyEffect.Stop();
        isHappy = false;
        pooTime = tempPooTime;

        poroSpriteRenderer.sprite = idleSprite;

        StopCoroutine(spawnGoldCor);
        spawnGoldCor = StartCoroutine(SpawnGold());

        // Cleared last, so Move and Burrow resume only after the dance and reset are done.
        isMoveToSnack = false;
    }

    /// <summary>
    /// A plain walk toward a point near targetPosition, shifted up to 1 sideways and 0.5
    /// vertically. It takes about 1 to 1.43 s and changes none of the state flags.
    /// </summary>
    public IEnumerator MoveTo(Vector3 targetPosition)
    {
        Vector3 newTargetPos = new Vector3(targetPosition.x + Random.Range(-1f, 1f), targetPosition.y + Random.Range(-0.5f, 0.5f), targetPosition.z);

        Vector3 startPos = this.transform.position;
        float randomLerpRatio = Random.Range(0.7f, 1f);
        float lerpVal = 0;

        if (startPos.x > newTargetPos.x)
        {
            poroSpriteRenderer.flipX = false;
        }
        else
        {
            poroSpriteRenderer.flipX = true;
        }

        while (lerpVal < 1)
        {
            lerpVal += randomLerpRatio * Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, newTargetPos, lerpVal);
            yield return null;
        }
    }

    /// <summary>
    /// Every burrowCheckTime seconds, a poro that is neither burrowed nor going to food digs with
    /// chance burrowProbability. The sprite sinks from defaultPos to burrowPos over about 1.67 s,
    /// at a rate of 0.6 per second, with the animator, dust and sound running. The animator is then
    /// switched off to hold the sunk pose.
    /// </summary>
    IEnumerator Burrow()
    {
        while(true)
        {
            if(isBurrow == false && isMoveToSnack == false && burrowProbability > Random.Range(0f, 1f))
            {
                float lerpVal = 0f;
                poroAnimator.enabled = true;

                shadow.SetActive(false);
                burrowImage.SetActive(true);

                burrowEffect.SetActive(true);
                dustEffect.Play();
                StartCoroutine(PlayDigSound());
                // Going to food stops the sink midway. isBurrow is still set below, but the
                // burrowed count is not raised.
                while (lerpVal <= 1 && isMoveToSnack == false)
                {
                    poroSpriteRenderer.transform.localPosition = Vector3.Lerp(defaultPos, burrowPos, lerpVal);
                    lerpVal += Time.deltaTime * 0.6f;
                    yield return null;
                }
                poroAnimator.enabled = false;

                burrowEffect.SetActive(false);
                dustEffect.Stop();

                isBurrow = true;
                if (isMoveToSnack == false) DataManager.Instance.burrowedPoroNum++;
            }
            yield return new WaitForSeconds(burrowCheckTime);
        }
    }

    /// <summary>
    /// Plays five dig sounds 0.2 s apart, about one second in all, alongside the sink.
    /// </summary>
    IEnumerator PlayDigSound()
    {
        for (int i = 0; i < 5; i++)
        {
            SoundManager.Instance.PoroDigSound();
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Puts the poro straight into the burrowed pose without animation and without raising
    /// burrowedPoroNum. It then asks the farm to run CalculateBurrowRatio.
    /// </summary>
    public void BurrowState()
    {
        poroSpriteRenderer.transform.localPosition = burrowPos;
        shadow.SetActive(false);
        burrowImage.SetActive(true);
        isBurrow = true;
        poroAnimator.enabled = false;

        farmManager.CalculateBurrowRatio();
    }

    /// <summary>
    /// Lower poros get a higher sortingOrder and so draw in front: y = −1.23 gives 123 and y = 0.5
    /// gives −50. The burrow sprite, when active, is placed one order above the poro. The loop
    /// updates every 0.1 s.
    /// </summary>
    IEnumerator SortingPoroLayer()
    {
        while (true)
        {
            poroSpriteRenderer.sortingOrder = (int)(-(transform.position.y) * 100);
            if(burrowSpriteRenderer.gameObject.activeSelf)
            {
                burrowSpriteRenderer.sortingOrder = poroSpriteRenderer.sortingOrder + 1;
            }
            
            yield return new WaitForSeconds(0.1f);
        }
    }
}
