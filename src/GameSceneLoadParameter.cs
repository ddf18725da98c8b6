/*
 * A scene load parameter whose constructor and Initialize do nothing.
 */
using UnityEngine;

public class GameSceneLoadParameter: ISceneLoadParameter
{
    public GameSceneLoadParameter()
    {

    }

    public void Initialize()
    {

    }
}
