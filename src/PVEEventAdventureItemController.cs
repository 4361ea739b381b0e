/*
 * Adventure event entry with no behaviour beyond the shared event item controller.
 */
using UnityEngine;
using Quaterex.ProjectM.Config;

public class PVEEventAdventureItemController : PVEEventItemController
{

}
