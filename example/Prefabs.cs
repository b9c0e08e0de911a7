// To be written.
static class Prefabs { public static void Register() { } }
