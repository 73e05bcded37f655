/*
 * One boss of a clan boss event: the character it fights as (id and level) and its health, which
 * the damage of all the clan's fights wears down.
 */
using System;

[Serializable]
public class BossData
{
    public CharData_Server CharData;
    public double Hp;
}
