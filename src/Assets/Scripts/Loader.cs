using UnityEngine;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour
{
    public static Loader Instance;

    public bool IsLoading;

    private int scene;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        ProgressManager.Instance.LoadMenuScene();
    }

    public void StartLoading(int scene_, float delay)
    {
        IsLoading = true;
        scene = scene_;
        Invoke("Load", delay);
    }

    void Load()
    {
        SceneManager.LoadScene(scene);
    }
}
