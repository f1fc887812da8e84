using UnityEngine;

/// <summary>
/// A used item of type 3 moves 0.1 units per frame for 5 s, then removes itself.
/// </summary>
public class ItemPrefabController3 : MonoBehaviour
{
    float velo;
    Vector3 translate;
    private float timer;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 5.0f)
        {
            Destroy(this.gameObject);
        }
        // Because the speed is per frame, the distance covered depends on the frame rate; with a
        // zero x scale the last speed is kept.
        if (gameObject.transform.localScale.x < 0)//左向きだったら
        {
            velo = 0.1f;//右に動かす
        }
        else if (gameObject.transform.localScale.x > 0)//右向きだったら
        {
            velo = -0.1f;//左に動かす
        }
        translate = new Vector3(velo, 0f, 0f);
        // Translate works in local space by default, so the object's rotation changes the
        // direction it moves.
        gameObject.transform.Translate(translate);
    }
}
