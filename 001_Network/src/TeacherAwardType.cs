/*
 * Numbers seven teacher award types from 1; no member is 0.
 */
using UnityEngine;

public enum TeacherAwardType
{
    DISCIPLE_LEVEL = 1,
    TEACHER_LEVEL,
    DISCIPLE_CHEER,
    TEACHER_AWARD,
    DISCIPLE_FIRST,
    TEACHER_DISCIPLE_NUM,
    TEACHER_BONUS,
}
