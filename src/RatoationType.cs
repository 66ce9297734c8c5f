/*
 * Rotation choices: none, fully random, random about Y, or normal-based.
 */
using UnityEngine;
using UnityEngine.AI;

public enum RatoationType
{
    None,
    FullRandomRotation,
    YAxisRandom,
    NormalBased
}
