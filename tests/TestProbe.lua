-- A tiny Lua class for the Lua test, which loads it into the running Lua state: counts its life-cycle calls, answers static calls, builds
-- through GenericFactory and pays through the payment gateway's Lua entry.
local GenericFactory = luanet.import_type('GenericFactory')
local PaymentGateway = luanet.import_type('Payment.PaymentGateway')
local PaymentType = luanet.import_type('Payment.PaymentType')

local TestProbe = class()

function TestProbe:ctor()
    self.calls = {}
end

for _, name in ipairs({ 'Awake', 'OnEnable', 'Start', 'Update', 'OnDisable' }) do
    TestProbe[name] = function(self)
        self.calls[name] = (self.calls[name] or 0) + 1
    end
end

function TestProbe:Count(name)
    return self.calls[name] or 0
end

function TestProbe.Add(a, b)
    return a + b
end

function TestProbe.Factory()
    local list = GenericFactory.CreateListString()
    list:Add('a')
    list:Add('b')
    return list.Count, GenericFactory.GetConfigList('task/tasks').Count
end

function TestProbe.Pay(itemId)
    TestProbe.paid = nil
    return PaymentGateway.Payment(PaymentType.Duoku, itemId, function(result)
        TestProbe.paid = result
    end)
end

function TestProbe.Paid()
    return TestProbe.paid
end

return TestProbe
