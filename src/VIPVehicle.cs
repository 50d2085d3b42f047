/*
 * Marks a vehicle that carries VIPs away (LimoVIP): the suits' pickup car rather than traffic.
 */
public interface VIPVehicle {
}
