namespace QlmLicenseLib { }
