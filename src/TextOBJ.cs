/*
 * An empty MonoBehaviour with an empty constructor and an empty DDD1 method.
 */
using UnityEngine;

public class TextOBJ : MonoBehaviour
{
    public TextOBJ()
    {
        
    }
    public void DDD1()
    {

    }

}
