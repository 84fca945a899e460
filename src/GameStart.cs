/*
 * The first scene's one object. It stays across scenes, builds the UI root (its camera carries
 * UISystem), and asks ResourceSystem for the server address. Only once the socket has its handler
 * table (BeginAwake runs just before the callback) does it install the game's services and load the
 * login scene. On every scene load it creates that scene's start objects, kept as the children of
 * the view "Scenes/<scene name>".
 */
using UnityEngine;

public class GameStart : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(Instantiate(Resources.Load("Prefabs/UI/UI_Root")));
        ResourceSystem.Instance.SetUrl(delegate
        {
            gameObject.AddComponent<GameinstallApp>();
            Application.LoadLevel("LoginScene");
        });
    }

    void OnLevelWasLoaded(int level)
    {
        GameObject scene = Resources.Load("Scenes/" + Application.loadedLevelName) as GameObject;
        foreach (Transform child in scene.transform)
        {
            Instantiate(child.gameObject).name = child.name;
        }
    }
}
