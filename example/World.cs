// To be written.
static class World { public static void Build() { } public static void Wire() { } }
