/*
 * Runs once when the intro scene's component starts. It registers in-app product identifiers, sets
 * up purchase, ad and analytics calls, waits a set time, then loads the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class IntroController : MonoBehaviour
{
    /// <summary>
    /// Seconds the coroutine waits after setup before loading levelToLoad.
    /// </summary>
    public float logoDisplayTime = 0.0f;
    /// <summary>
    /// Scene name passed to Application.LoadLevel once the wait ends.
    /// </summary>
    public string levelToLoad = string.Empty;

        /// <summary>
        /// Unity runs an IEnumerator Start as a coroutine, so the yield below pauses without
        /// blocking frames.
        /// </summary>
        public IEnumerator Start()
        {
                string[] androidSkus = new string[]{
                "3shields",
                "3freeze",
                "3extinguish",
                "3movepacks",
                "3removered",
                "skiplevel",
                "morelives",
                "removeads"
            };

                // Lists the same eight products, in the same order as androidSkus, with their own
                // spellings.
                string[] iosProductIds = new string[]{
                "3Shields",
                "3Freeze",
                "3Extinguish",
                "3MovePacks",
                "3RemoveRed",
                "SkipLevel",
                "MoreLives",
                "RemoveAdsForever"
            };

                IAP.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
                IAP.requestProductData(iosProductIds, androidSkus, (List<IAPProduct> productList) => {
                        Debug.Log("Product list received");
                });

                AdMob.init("YOUR_ADMOB_PUBLISHER_ID", "YOUR_ADMOB_PUBLISHER_ID");
                AdMob.setTestDevices( new string[]{"YOUR_TEST_DEVICE_ID",
                                    "Kim",
                                    "Lee"
                                    });
                FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);

                // The setup calls above are not awaited, so the scene can load before the product
                // list callback fires.
                yield return new WaitForSeconds(logoDisplayTime);

                Application.LoadLevel(levelToLoad);
        }
}
