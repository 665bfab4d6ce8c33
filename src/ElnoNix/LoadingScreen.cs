using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;


namespace ElnoNix {
    /// <summary>
    /// Singleton overlay that loads a scene in the background and holds activation until the ad on
    /// this GameObject closes or fails. LoadFake runs the same ad flow without any scene load.
    /// </summary>
    public class LoadingScreen : MonoBehaviour {

        /**< Singleton instance of the Loading Screen*/
        private static LoadingScreen inst;
        /**< Ad Interface*/
        private IShowAd ad;
		/**< Overlay to show when loading*/
        [Header("Canvas overlay to show when loading")]
		public GameObject OverLay;

        public GameObject BlackOverLay;

		/**< Determines when to preload the next ad*/
        public bool PreloadAfterSceneLoad;

        public bool OnlyShowAdInFake;

        /**< When true, the ad will be shown after load*/
		[Header("Shows the ad when scene is loaded")]
        public bool EnableAd = true;



		/**< Amount of seconds before showing the scene*/
        [Header("Amount of seconds before showing the scene")]
        public float SceneDelay;

		/**< Determines whether the scene is loaded and the ad is finished preparing. This is so that the scene transition can be delayed.*/
        private bool isVirtuallyDone;
        private float FakeLoad;
        private bool isFakeLoading;
        /**< Async object that handles async scene loading*/
        private AsyncOperation async;
		
		/**<Returns the static instance of the Loading Screen*/
        public static LoadingScreen Instance
        {
            get
            {
                return inst;
            }
        }

		/**<Sets the singleton instance*/
        void Awake()
        {
            // A second copy, e.g. from re-entering the scene that holds it, is destroyed at once,
            // so Instance always refers to the first one kept by DontDestroyOnLoad.
            if (inst != null)
            {

                DestroyImmediate(gameObject);
                return;
            }
            inst = this;
            DontDestroyOnLoad(gameObject);
            // Optional IShowAd on the same GameObject; when it is null, scenes activate without an
            // ad.
            ad = (IShowAd)GetComponent(typeof(IShowAd));
        }

        /**<Returns the progress of the load, between 0 and 1*/
        public float Progress
        {
            get
            {
                // 0 when idle. While allowSceneActivation is false, Unity stops progress at 0.9;
                // it reaches 1 only after activation.
                return async == null ? 0 : async.progress;
            }
        }

		/**<Show the default overlay*/
        public void ShowLoadingScreen()
        {
            OverLay.SetActive(true);
        }

		/**<Hide the default overlay*/
        public void HideLoadingScreen()
        {
            OverLay.SetActive(false);
        }

       
       

		/**<Begin loading by scene name*/
        public void Load(string levelName)
        {
            // A load still in progress turns this call into a no-op; the request is dropped, not
            // queued.
            if (async != null && !async.isDone)
                return;
            isVirtuallyDone = false;
            if (ad != null)
            {
                // These handlers are removed again in ShowScene, once the scene is allowed to
                // activate.
                ad.OnCloseCallBack += OnAdClosed;
                ad.OnFailCallBack += OnAdFailClosed;
            }
            OverLay.SetActive(true);
            StartCoroutine(LoadScene(levelName));
        }

		/**<Begin loading by index*/
        public void Load(int index)
        {
            if (async != null && !async.isDone)
                return;
            isVirtuallyDone = false;
            if (ad != null)
            {
                ad.OnCloseCallBack += OnAdClosed;
                ad.OnFailCallBack += OnAdFailClosed;
            }
            OverLay.SetActive(true);
            StartCoroutine(LoadSceneByIndex(index));
        }

        IEnumerator LoadSceneByIndex(int index)
        {
            async = Application.LoadLevelAsync(index);
            // Holding activation keeps the current scene on screen until ShowScene releases it.
            async.allowSceneActivation = false;
            yield return async;
        }
        IEnumerator LoadScene(string levelName)
        {
            async = Application.LoadLevelAsync(levelName);
            async.allowSceneActivation = false;
            yield return async;
        }

		/**<If ad fails, show scene when delay is finished*/
        void OnAdFailClosed()
        {
            // Invoke looks ShowScene up by name, so renaming it means updating this string too.
            // SceneDelay is in seconds.
            Invoke("ShowScene", SceneDelay);
        }

		/**<Show scene when delay is finished*/
        void OnAdClosed()
        {
            Invoke("ShowScene", SceneDelay);
        }


		/**<Shows the scene, performing cleanup functions beforehand*/
        void ShowScene()
        {
            Debug.Log("Showing Next Scene");
            async.allowSceneActivation = true;
            if (ad != null)
            {
                ad.OnCloseCallBack -= OnAdClosed;
                ad.OnFailCallBack -= OnAdFailClosed;
            }
        }

		/**<monitors the async object to show the scene when necessary*/
        void Update()
        {
            if (isFakeLoading)
            {
                // Random.value is in [0, 1], so each frame adds 0 to 20. 100 takes at least 5
                // frames, and about 10 at an average of 10 per frame.
                FakeLoad += UnityEngine.Random.value * 20;
                if (FakeLoad >= 100)
                {
                    isFakeLoading = false;
                    BlackOverLay.SetActive(true);
                    if (ad != null)
                        ad.Show();
                    else
                        SafetyClose();
                }
            }
            else
            {
                // 0.9 is where progress stops while activation is held, i.e. loading has finished.
                // isVirtuallyDone makes this run once per load.
                if (!isVirtuallyDone && async != null && async.progress >= 0.9f)
                {
                    // With no ad, EnableAd off, or ads kept for fake loads only, the scene
                    // activates at once and SceneDelay does not apply.
                    if (ad != null && EnableAd && !OnlyShowAdInFake)
                        ad.Show();
                    else
                        ShowScene();
                    isVirtuallyDone = true;
                }
                // Cleared once the scene is live, so Progress reads 0 again and Load accepts a new
                // request.
                if (async != null && async.isDone)
                {
                    if (PreloadAfterSceneLoad && ad != null)
                        ad.Preload();
                    async = null;
                }
            }

        }

        public void LoadFake(System.Action cb)
        {

            FakeLoad = 0;
            if (ad != null)
            {
                // cb is subscribed after OnFakeLoadClose, so it runs after it when the ad closes
                // or fails.
                ad.OnCloseCallBack += OnFakeLoadClose;
                ad.OnFailCallBack += OnFakeLoadClose;
                if (cb != null)
                {
                    ad.OnCloseCallBack += cb;
                    ad.OnFailCallBack += cb;
                }
            }
            isFakeLoading = true;
            OverLay.SetActive(true);
        }

        void OnFakeLoadClose()
        {
            // The overlays are hidden one second later. The callbacks are cleared now, so the next
            // Load or LoadFake starts with no old subscribers.
            Invoke("SafetyClose", 1f);
            ad.ClearCloseCallBack();
            ad.ClearFailCallBack();
            isFakeLoading = false;

        }

        void SafetyClose()
        {
            OverLay.SetActive(false);

            BlackOverLay.SetActive(false);
        }

    }
}
