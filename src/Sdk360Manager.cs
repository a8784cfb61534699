/*
 * An empty MonoBehaviour component with no fields or methods of its own.
 */
using UnityEngine;
using VelbeRio;
using Sfs2X.Entities.Data;
using VelbeRio.Table;

public class Sdk360Manager : MonoBehaviour {

}
