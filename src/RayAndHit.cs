/*
 * Bundles the ray, hit point, collider and integer damage of one hit, passed as a single argument
 * to OnHit and Dead.
 */
using UnityEngine;

public class RayAndHit {
	public Ray ray;
	public Vector3 hitPoint;
	public Collider hitCollider;
	public int damage;
	
	public RayAndHit(Ray ray, Vector3 hitPoint, Collider hitCollider, int damage) {
		this.ray = ray;
		this.hitPoint = hitPoint;
		this.hitCollider = hitCollider;
		this.damage = damage;
	}
}
