using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a random prefab every half second as a UI child at a random x and with a random size.
/// </summary>
public class spawner : MonoBehaviour
{
    public List<GameObject> spawnables;
    public List<GameObject> spawneds;

    [SerializeField]
    private float xposmin;
    [SerializeField]
    private float xposmax;
    [SerializeField]
    private float ypos;

    public float elapsedtime;
    // Start is called before the first frame update
    void Start()
    {
        // The minimum x is the parent rect width, so xposmax needs to be larger for the range to
        // make sense.
        this.xposmin = this.GetComponentInParent<RectTransform>().rect.width;
        
        this.ypos = 0;
    }

    // Update is called once per frame
    void Update()
    {
        elapsedtime += Time.deltaTime;
        if (elapsedtime > 0.5) {
            spawnbutton();
            elapsedtime = 0.0f;
        }
    }

    public void spawnbutton()
    {
        GameObject newbuttom = Instantiate(spawnables[UnityEngine.Random.Range(0, spawnables.Count)]);
        // Spawned objects go under the second child, which must exist.
        newbuttom.transform.parent = this.transform.GetChild(1);
        newbuttom.GetComponent<RectTransform>().transform.position = new Vector2(UnityEngine.Random.Range(xposmin, xposmax), ypos);
        // Integer range, so the size is 80 to 119 pixels square.
        int randomshape = UnityEngine.Random.Range(80, 120);
        newbuttom.GetComponent<RectTransform>().sizeDelta = new Vector2(randomshape, randomshape);
        spawneds.Add(newbuttom);
        // Once the list passes ten, the oldest is destroyed and dropped from the list.
        if (spawneds.Count > 10)
        {
            DestroyImmediate(this.spawneds[0]);
            this.spawneds.RemoveAt(0);
        }
    }
}
