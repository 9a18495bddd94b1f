/*
 * Registers the shuriken and sword attacks with the boss before its base setup, and disables the
 * sword collider when the destroy effect plays.
 */
using UnityEngine;

public class Samurai : Boss
{
    public ShurikenAttack       _shurikenAttack;
    public SwordAttack          _swordAttack;
    public Collider             _swordCollider;

    public override void Init()
    {
        _attackTypes.Add(_shurikenAttack);
        _attackTypes.Add(_swordAttack);
        base.Init();
    }

    protected override void ShowDestroyEffect()
    {
        _swordCollider.enabled = false;
        base.ShowDestroyEffect();
    }
}
