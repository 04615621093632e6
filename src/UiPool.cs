/*
 * Plays reward animations in which pieces fly to a counter, and credits the currency as each one
 * lands. Awake publishes the instance and adds a SpawnPool, which all three coroutines share. Each
 * coroutine spawns pooled copies of VoSo with a rock or shell sprite, fades them in near the
 * source position, tweens them to the counter with a random delay and spin, and returns them to
 * the pool on arrival. The amount is added to the totals when a further 0.2 s fade, started on
 * arrival, completes. The coroutines are run with StartCoroutine and need Awake to have run first.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;

public class UiPool : MonoBehaviour
{
    public static UiPool Instance;
    public static SpawnPool Pool;

    public Transform TotalCoinTransform;
    public Transform TotalDiamondTransform;

    public GameObject VoSo;
    public Sprite SpriteRock;
    public Sprite SpriteVoSo;
    void Awake()
    {
        Instance = this;
        Pool = gameObject.AddComponent<SpawnPool>();
    }

    public IEnumerator SpawnRock(Vector3 position, int price)
    {
        // The world offset from this object to the coin counter is divided by a fixed factor and
        // used as the local target of DOLocalMove.
        Vector3 localPos = TotalCoinTransform.position - transform.position;
        localPos /= 0.0158f;
        if (GameController.GameState != GameState.Playing)
        {
            UiManager.Instance.ShowTotalCoin();
        }
        int numItem = 10;
        // A price of zero or below keeps numItem at 10, so the division below is safe and the loop
        // adds nothing.
        if (price < 10 && price > 0)
        {
            numItem = price;
        }
        // The price is split into pieces of price / numItem, and the last piece takes the
        // remainder. For example, 25 gives twelve pieces of 2 plus one of 1, 7 gives seven of 1,
        // and 105 gives ten of 10 plus one of 5.
        int step = price / numItem;
        while (price > 0)
        {
            int stepValue = (step < price) ? step : price;
            price -= stepValue;
            var voso = Pool.Spawn(VoSo);
            voso.GetComponent<Image>().sprite = SpriteRock;
            voso.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
            var autoRotate = voso.GetComponent<AutoRotate>();
            autoRotate.enabled = false;
            var image = voso.GetComponent<Image>();
            image.color = new Color(1f, 1f, 1f, 0f);


            image.DOFade(1, 0.4f).SetEase(Ease.Linear);
            voso.position = position + new Vector3(Random.Range(-2f, 2f), Random.Range(-1f, 2f));

            // SetUpdate(true) on this tween and on the crediting fade makes both ignore
            // Time.timeScale, matching the real-time wait below. The animation and the credit
            // therefore still run while the game is paused.
            voso.DOLocalMove(localPos, 0.8f)
                .SetDelay(Random.Range(0.1f, 0.3f))
                .OnStart(() =>
               {
                   autoRotate.Speed = Random.Range(200, 500);
                   autoRotate.enabled = true;
               })
                .OnComplete(() =>
               {
                   image.DOFade(1, 0.2f).OnComplete(() =>
                  {
                      // stepValue is declared inside the loop body, so each callback captures its
                      // own copy and each piece credits its own amount.
                      GameData.TotalRock += stepValue;
                  }).SetUpdate(true);
                   Pool.Despawn(voso);
               }).SetUpdate(true);

            // Staggers the spawns 0.1 s apart in real time.
            yield return new WaitForSecondsRealtime(0.1f);
        }
    }

    public IEnumerator SpawnDiamond(Vector3 position, int price)
    {
        Vector3 localPos = TotalDiamondTransform.position - transform.position;
        localPos /= 0.0158f;
        UiManager.Instance.ShowTotalCoin();
        // One piece carries the whole price, so 50 gives a single shell worth 50. A price of zero
        // or below spawns nothing.
        int numItem = 1;
        int step = price / numItem;
        while (price > 0)
        {
            int stepValue = (step < price) ? step : price;
            price -= stepValue;
            var voso = Pool.Spawn(VoSo);
            voso.GetComponent<Image>().sprite = SpriteVoSo;
            voso.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
            var autoRotate = voso.GetComponent<AutoRotate>();
            autoRotate.enabled = false;
            var image = voso.GetComponent<Image>();
            image.color = new Color(1f, 1f, 1f, 0f);


            image.DOFade(1, 0.4f).SetEase(Ease.Linear);
            voso.position = position + new Vector3(Random.Range(-2f, 2f), Random.Range(-1f, 2f));

            voso.DOLocalMove(localPos, 0.8f)
                .SetDelay(Random.Range(0.1f, 0.3f))
                .OnStart(() =>
                {
                    autoRotate.Speed = Random.Range(200, 500);
                    autoRotate.enabled = true;
                })
                .OnComplete(() =>
                {
                    image.DOFade(1, 0.2f).OnComplete(() =>
                    {
                        GameData.TotalDiamond += stepValue;
                    }).SetUpdate(true);
                    Pool.Despawn(voso);
                }).SetUpdate(true);

            yield return new WaitForSecondsRealtime(0.1f);
        }
    }

    public IEnumerator SpawnIngameDiamond(Vector3 position, int price)
    {
        // A single piece flies from the exact position given to the in-game page's diamond
        // counter. Its credit goes to both GameData.TotalDiamond and GameController.Diamond.
        Vector3 localPos = UiManager.Instance.GamePage.DiamondTransform.position - transform.position;
        localPos /= 0.0158f;
        var voso = Pool.Spawn(VoSo);
        voso.GetComponent<Image>().sprite = SpriteVoSo;
        voso.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
        var autoRotate = voso.GetComponent<AutoRotate>();
        autoRotate.enabled = false;
        var image = voso.GetComponent<Image>();
        image.color = new Color(1f, 1f, 1f, 0f);


        image.DOFade(1, 0.4f).SetEase(Ease.Linear);
        voso.position = position;

        voso.DOLocalMove(localPos, 0.8f)
            .SetDelay(Random.Range(0.1f, 0.3f))
            .OnStart(() =>
            {
                autoRotate.Speed = Random.Range(200, 500);
                autoRotate.enabled = true;
            })
            .OnComplete(() =>
            {
                image.DOFade(1, 0.2f).OnComplete(() =>
                {
                    GameData.TotalDiamond += price;
                    GameController.Diamond+= price;
                });
                Pool.Despawn(voso);
            }).SetUpdate(true);

        // This wait uses scaled time, unlike the real-time waits in the other two coroutines.
        yield return new WaitForSeconds(0.1f);
    }
}
