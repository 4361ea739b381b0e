/*
 * Destroys its own game object four seconds after it starts, as a self-removing tip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GappTipsUIController : MonoBehaviour {

    IEnumerator Start () {
        yield return new WaitForSeconds(4);
        Destroy(gameObject);
    }
}
