// Device OS to fake in GSHelper; src names no member.
public enum FakeOS
{
}
