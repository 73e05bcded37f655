/*
 * Base for actions that apply one server-reported change to local state. Each action carries the
 * id it targets, and Equals counts two actions as equal only when their runtime type and id match.
 */
using System;
using BRIVETO.Json;
using UnityEngine;
using BRIVETO.Utility;


public class ServerAction : IRunnableAction
{
    public readonly string Id;

    public ServerAction(string id)
    {
        this.Id = id;
    }

    public virtual void Run()
    {

    }

    public virtual bool Equals(ServerAction action)
    {
        return this.GetType().Equals(action.GetType()) && this.Id == action.Id;
    }
}
