/*
 * After the first frame ends, the mesh material gets a random hue, with brightness between 0.3 and
 * 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeColor : MonoBehaviour
{
    [SerializeField] private MeshRenderer _Mesh;

    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        _Mesh.material.color = Random.ColorHSV( 0f, 1f, 0f, 1f, 0.3f, 1f );
    }
}
