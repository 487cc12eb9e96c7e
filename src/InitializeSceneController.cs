/*
 * Initializes GameManager in Awake, then waits GameProperties.InitializeSceneDuration seconds in a
 * coroutine before loading the launcher scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using com.jalnevo.framework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace com.jalnevo.zombieiomadness
{
	class InitializeSceneController : MonoBehaviour
	{

		void Awake()
		{
			GameManager.Instance.Initialize();
		}

		void Start()
		{
			StartCoroutine(WaitAndLoad());
		}

		IEnumerator WaitAndLoad()
		{
			yield return new WaitForSeconds(GameProperties.InitializeSceneDuration);
			SceneManager.LoadSceneAsync(GameProperties.LauncherSceneName);
		}
	}
}
