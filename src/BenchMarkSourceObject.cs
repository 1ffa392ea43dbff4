using UnityEngine;
using TBE.Components;

/// <summary>
/// One source of the benchmark ring: its object, its AudioSource and its spatialiser.
/// </summary>
public class BenchMarkSourceObject {
    public bool activated;
    public GameObject gameObject;
    public AudioSource audioSource;
    public TBE_SourceControl tbeFiter;
}
