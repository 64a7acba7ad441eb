using UnityEngine;

public class EvolvePanelManager : MonoBehaviour
{
}
