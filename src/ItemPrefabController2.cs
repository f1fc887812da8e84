using UnityEngine;

/// <summary>
/// A used item of type 2 removes itself after 10 s.
/// </summary>
public class ItemPrefabController2 : MonoBehaviour
{
    private float timer = 0;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 10)
        {
            Destroy(this.gameObject);//自分自身を削除させる
        }
    }
}
