using UnityEngine;

public class StoreAmazon : MonoBehaviour
{
}
