/*
 * The four states of a test: waiting, in progress, passed or failed.
 */
using FullSerializer;
using UnityEngine;

    public enum GAPITestStatus
    {
        WAITING,
        IN_PROGRESS,
        PASSED,
        FAILED
    }
