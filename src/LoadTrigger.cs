/*
 * When the car enters, asks the LoadController above it to swap the meshes registered for this
 * trigger's transform.
 */
using UnityEngine;

public class  LoadTrigger: MonoBehaviour {

        void OnTriggerEnter(Collider other)
        {
            if (other.tag == "CarCollider")
            {               
                    this.gameObject.GetComponentInParent<LoadController>().LoadMeshes(this.gameObject.transform);                             
            }
        }

}
