/*
 * Work stand type that adds nothing to WorkStand's behaviour.
 */
using UnityEngine;


public class WhetstoneStand : WorkStand {
   
}
