/*
 * Builds a runtime audio load test with on-screen buttons. One button adds a looping source with a
 * random clip, each on its own child object with an AudioSource and a TBE_SourceControl. The
 * others remove the oldest source, or mute and disable the first active or inactive one. Each
 * source sits in a list with an activated flag, while numSources and activeSources hold the counts
 * shown in the labels. After every add or remove, the sources are spaced evenly on a circle of
 * radius 4 around this object. Start must run before any button is used, since it creates the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using TBE.Components;



public class BenchMarkOne : MonoBehaviour {
    public AudioClip[] audioClips;
    public AudioMixer mainMixer;
    public AudioMixerGroup audioMixerGroup;
    [HideInInspector]
    protected List<BenchMarkSourceObject> sources;
    [HideInInspector]
    protected int numSources;
    [HideInInspector]
    protected int activeSources;
    protected int numTouches;
    protected float cutoffFrequency;
    protected float cutoffPhase;
    protected List<Vector2> touchPos = new List<Vector2>();
    // Use this for initialization
    void Start(){
        sources = new List<BenchMarkSourceObject>();
    }
    void OnGUI(){
        if(GUI.Button(new Rect(10, 70, 200, 30), "Add Source")){
            AddSource();
        }
        if(GUI.Button(new Rect(10, 100, 200, 30), "Remove Source")){
            RemoveSource();
        }
        if(GUI.Button(new Rect(10, 130, 200, 30), "Deactivate Source")){
            DeactivateSource();
        }
        if(GUI.Button(new Rect(10, 160, 200, 30), "Reactivate Source")){
            ReactivateSource();
        }
        GUI.Label(new Rect(10, 190, 200, 30), "num sources :" + numSources);
        GUI.Label(new Rect(10, 210, 200, 30), "num active sources :" + activeSources);
        GUI.Label(new Rect(10, 230, 200, 30), "cutoff frequency :" + cutoffFrequency);
    }
    /// <summary>
    /// The child name uses the count before it is incremented, so names can repeat after removals:
    /// add Source0 to Source2, remove one, and the next one added is Source2 again.
    /// </summary>
    void AddSource(){
        BenchMarkSourceObject obj = new BenchMarkSourceObject();
        obj.activated = true;
        obj.gameObject = new GameObject();
        obj.gameObject.name = "Source" + numSources.ToString();
        obj.audioSource = obj.gameObject.AddComponent<AudioSource>();
        obj.tbeFiter = obj.gameObject.AddComponent<TBE_SourceControl>();
        obj.gameObject.transform.parent = this.transform;
        obj.audioSource.outputAudioMixerGroup = audioMixerGroup;
        obj.audioSource.clip = GetRandomClip();
        obj.audioSource.volume = 1.0f;
        obj.audioSource.loop = true;
        obj.audioSource.Play();
        sources.Add(obj);
        numSources++;
        activeSources++;
        ArrangeSourceObjects();
    }
    void RemoveSource(){
        if(sources.Count == 0){
            return;
        }
        BenchMarkSourceObject obj = sources[0];
        sources.Remove(obj);
        Destroy(obj.gameObject);
        numSources--;
        if(obj.activated){
            activeSources--;
        }
        ArrangeSourceObjects();
    }
    void DeactivateSource(){
        if(sources.Count == 0){
            return;
        }
        int index = -1;
        for(int i=0;i<sources.Count;i++){
            BenchMarkSourceObject obj = sources[i];
            if(obj.activated){
                index = i;
                break;
            }
        }
        if(index == -1){
            return;
        }
        BenchMarkSourceObject obj2 = sources[index];
        // Muting leaves the clip playing in its loop, so reactivating resumes it mid-clip instead
        // of restarting it.
        obj2.activated = false;
        obj2.audioSource.mute = true;
        obj2.tbeFiter.enabled = false;
        activeSources--;
    }
    void ReactivateSource(){
        if(sources.Count == 0){
            return;
        }
        int index = -1;
        for(int i=0;i<sources.Count;i++){
            BenchMarkSourceObject obj = sources[i];
            if(!obj.activated){
                index = i;
                break;
            }
        }
        if(index == -1){
            return;
        }
        BenchMarkSourceObject obj2 = sources[index];
        obj2.activated = true;
        obj2.audioSource.mute = false;
        obj2.tbeFiter.enabled = true;
        activeSources++;
    }
    void ArrangeSourceObjects(){
        if(sources.Count == 0){
            return;
        }
        // Example: with 3 sources the step is 120 degrees, so they sit at 0, 120 and 240 degrees
        // around the up axis, 4 units out.
        float angle = 360f / numSources;
        for(int i=0;i<sources.Count;i++){
            BenchMarkSourceObject obj = sources[i];
            obj.gameObject.transform.localPosition = Quaternion.AngleAxis(angle * i, Vector3.up) * (Vector3.right * 4);
        }
    }
    AudioClip GetRandomClip(){
        // The int overload excludes its upper bound, so any index can be picked; audioClips must
        // hold at least one clip.
        return audioClips[Random.Range(0,audioClips.Length)];
    }

    void Update(){
    }
}
