/*
 * Deletes the saved best score, sets normal time scale again after a paused round, and loads build
 * index 1 one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class LoadingAndResetSave : MonoBehaviour
{
    void Awake()
    {
        Time.timeScale = 1; 
        StartCoroutine(ClearSaveAndLoading());
    }

    // Update is called once per frame
    void Update()
    {

    }
    IEnumerator ClearSaveAndLoading()
    {
        PlayerPrefs.DeleteKey("BestScoreRecord");
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(1);
    }

}
