// To be written.
static class Menus { public static void Build() { } public static void Wire() { } }
