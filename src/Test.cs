/*
 * Start logs 1 to 6 by looping over a Player2. Player acts as its own enumerator over 1 to 5,
 * while Player2's iterator yields 1 to 6 through a fresh enumerator on each call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Test : MonoBehaviour
{
    Player p = new Player();
    Player2 p2 = new Player2();
    void Start()
    {
        foreach (int item in p2)
        {
            Debug.Log(item);
        }
    }
}
public class Player : System.Collections.IEnumerable, System.Collections.IEnumerator
{
    int[] arr;
    int index = -1;
    public Player()
    {
        arr = new int[] { 1, 2, 3, 4, 5 };
    }

    public object Current => arr[index];

    public IEnumerator GetEnumerator()
    {
        // Rewinding here lets the same object be enumerated again, but two loops over one Player
        // share one index.
        Reset();
        return this;
    }

    public bool MoveNext()
    {
        index++;
        return index < arr.Length;
    }

    public void Reset()
    {
        index = -1;
    }
}
public class Player2 : System.Collections.IEnumerable
{
    int[] arr;
    public Player2()
    {
        arr = new int[] { 1, 2, 3, 4, 5, 6 };
    }

    public IEnumerator GetEnumerator()
    {


        for (int i = 0; i < arr.Length; i++)
        {
            yield return arr[i];
        }
    }
}
