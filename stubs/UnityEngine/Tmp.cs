namespace UnityEngine { public class Placeholder__ {} }
