/*
 * One-method interfaces that match Unity's trigger and collision enter, exit and stay messages. A
 * component can implement each physics event on its own.
 */
using UnityEngine;

public interface ITriggerEnterReceiver	{ void OnTriggerEnter ( Collider  collider  ); }
public interface ITriggerExitReceiver	{ void OnTriggerExit  ( Collider  collider  ); }
public interface ITriggerStayReceiver	{ void OnTriggerStay  ( Collider  collider  ); }
public interface ICollisionEnterReceiver{ void OnCollisionEnter ( Collision collision ); }
public interface ICollisionExitReceiver	{ void OnCollisionExit  ( Collision collision ); }
public interface ICollisionStayReceiver	{ void OnCollisionStay  ( Collision collision ); }
