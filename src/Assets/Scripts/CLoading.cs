using UnityEngine;
using UnityEngine.SceneManagement;

//03Loading 씬: CManager가 정해둔 다음 씬으로 이동
public class CLoading : MonoBehaviour
{
    void Start()
    {
        SceneManager.LoadScene(CManager.instance.GetNextScene());
    }
}
